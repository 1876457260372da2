using UnityEngine;

public class TestMode : SingletonMono<TestMode>
{
    public bool IsTest;
    public bool IsUseAdMob;

    // Start is called before the first frame update
    void Start()
    {
        // Kept across scene loads once Start has run.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
