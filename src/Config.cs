using UnityEngine;

public class Config : MonoBehaviour
{
    private JSONObject config = null;

    /// <summary>
    /// Loads "properties" from Resources once and caches it; later calls return the same object.
    /// </summary>
    public JSONObject getConfig()
    {
        if (config == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("properties");
            config = new JSONObject(asset.text);
            // Also zeroes 3D physics gravity on first load; Rigidbody2D bodies use Physics2D
            // gravity instead.
            Physics.gravity = Vector3.zero;
        }
        
        return config;
    }

    // Use this for initialization
    void Start()
    {
        getConfig();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
