using UnityEngine;

/// <summary>
/// Ordered waypoints. LineTest reads the position of every entry, so no slot may be left empty.
/// </summary>
public class LinePath : MonoBehaviour
{
	/// <summary>
	/// 用于寻路的路径点
	/// </summary>
	public Transform[] Path;
}
