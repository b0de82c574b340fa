/*
 * Moves the object back and forth along x, counting time in fixed 1/60 steps per frame instead of
 * real time. With a _duration of 4, it moves one way for the first 2 counted seconds and back for
 * the next 2. Each frame it moves by _start_direction * _speed.
 */
using UnityEngine;

public class CloudMoving : MonoBehaviour
{
    public float _speed;
    public float _duration;
    public float _start_direction;
    private float _direction;
    private float _current_time;

    // Use this for initialization
    void Start()
    {
        _direction = 1;
        _current_time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _current_time += 0.0166666666f;
        if(_current_time % _duration < _duration / 2)
        {
            _direction = 1;
        }
        else
        {
            _direction = -1;
        }

        Vector3 pos = transform.position;
        pos.x += _direction * _start_direction * _speed;
        transform.position = pos;
    }
}
