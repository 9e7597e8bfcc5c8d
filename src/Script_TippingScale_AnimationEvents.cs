/*
 * Holds no logic; its Start and Update bodies are empty.
 */
using UnityEngine;

public class Script_TippingScale_AnimationEvents : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
