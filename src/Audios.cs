/*
 * Plays one-shot sound effects through the AudioSource that RequireComponent puts on the same
 * object. Other scripts reach it through Camera.main, so it is expected to sit on the main camera.
 * Each play method first checks the static openEffect flag, which every instance shares, so
 * setting it false silences all effects. openMusic is not read here. The play methods rely on
 * Start having cached the AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Audios : MonoBehaviour
{
	private AudioSource source;

	public AudioClip[] blockExplos;

	public AudioClip getStars;

	public AudioClip collideGrass;

	public AudioClip ballFall;

	public AudioClip ballExplo;

	public AudioClip fail;

	public AudioClip success;

	public AudioClip line;

	public AudioClip lineRevert;

	public static bool openEffect = true;

	public static bool openMusic = true;

	void Start()
	{
		source = GetComponent<AudioSource>();
	}

	public void playBlockExplo()
	{
		if (openEffect)
		{
			// A float Random.Range can return its upper bound of 2, so the modulo folds that case
			// back to 0. blockExplos therefore needs at least two clips.
			int clipIndex = (int)Random.Range(0f, 2f);
			clipIndex %= 2;
			source.PlayOneShot(blockExplos[clipIndex]);
		}
	}
	
	public void playGetStars()
	{
		if (openEffect)
		{
			source.PlayOneShot(getStars);
		}
	}

	public void playCollideGrass()
	{
		if (openEffect)
		{
			source.PlayOneShot(collideGrass);
		}
	}

	public void playBallFall()
	{
		if (openEffect)
		{
			source.PlayOneShot(ballFall);
		}
	}

	public void playBallExplo()
	{
		if (openEffect)
		{
			source.PlayOneShot(ballExplo);
		}
	}

	public void playFail()
	{
		if (openEffect)
		{
			source.PlayOneShot(fail);
		}
	}

	public void playSuccess()
	{
		if (openEffect)
		{
			source.PlayOneShot(success);
		}
	}

	public void playLine()
	{
		if (openEffect)
		{
			source.PlayOneShot(line);
		}
	}

	public void playLineRevert()
	{
		if (openEffect)
		{
			source.PlayOneShot(lineRevert);
		}
	}
}
