/*
 * Stores the instance that last ran Start in a static field for global access, and Update does
 * nothing.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 测试用类
/// </summary>
public class Test : MonoBehaviour
{
	public static Test Instance;

	void Start () {
		Instance = this;
	}
	
	void Update () {
        
    }
}
