// Stand-in for the iTween plug-in (global namespace): only DrawPath, which draws nothing (gizmos are not rendered).
using UnityEngine;

public partial class iTween : MonoBehaviour
{
	public static void DrawPath(Transform[] path) { }
}
