/*
 * Counts down effectDuration seconds from each enable, then once stops the attached particle
 * system together with its children, and turns off a sibling CFX3_Demo_Translate if one is
 * present.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    float timeLeft;

    void OnEnable()
    {
        timeLeft = effectDuration;
    }

    void Update()
    {
        if (timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0f)
            {
                GetComponent<ParticleSystem>().Stop(true);

                //Demo only: disable translation script
                var sc = gameObject.GetComponent<CFX3_Demo_Translate>();
                if (sc != null)
                    sc.enabled = false;
            }
        }
    }
}
