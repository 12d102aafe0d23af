// Stands in for the Cartoon FX effects pack's demo script CFX3_Demo_Translate (does nothing here).
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{
}
