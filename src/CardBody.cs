using UnityEngine;

/// <summary>
/// Card body.
/// </summary>
public class CardBody : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{
	}
}
