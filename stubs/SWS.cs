// Stand-in for the Simple Waypoint System asset: the walk along the path is the engine's part,
// so only the switch that starts it is here.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
	}
}
