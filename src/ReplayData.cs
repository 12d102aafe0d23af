/*
 * An empty public class with no fields or methods, so it holds no data.
 */
using UnityEngine;

public class ReplayData
{

}
