// Stand-in for the JellyMesh soft-body asset: no soft body here. The central point is the
// Rigidbody on the jelly's own object, the reference points are it and any bodies below it, and
// the object's collisions are passed on as OnJellyCollision* messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class JellyMesh : MonoBehaviour
{
	public class ReferencePoint
	{
		public Rigidbody Body3D { get; internal set; }
		public GameObject GameObject { get { return Body3D.gameObject; } }
	}

	public class JellyCollision
	{
		public Collision Collision { get; internal set; }
	}

	[NonSerialized] List<ReferencePoint> points;

	public ReferencePoint CentralPoint { get { return ReferencePoints[0]; } }

	public List<ReferencePoint> ReferencePoints
	{
		get
		{
			if (points == null)
			{
				points = new List<ReferencePoint>();
				points.Add(new ReferencePoint { Body3D = GetComponent<Rigidbody>() });
				foreach (Transform child in transform.children)
					foreach (Rigidbody body in child.gameObject.GetComponentsInChildren<Rigidbody>())
						points.Add(new ReferencePoint { Body3D = body });
			}
			return points;
		}
	}

	public void AddForce(Vector3 force)
	{
		foreach (ReferencePoint point in ReferencePoints)
			point.Body3D.AddForce(force);
	}

	void OnCollisionEnter(Collision collision)
	{
		SendMessage("OnJellyCollisionEnter", new JellyCollision { Collision = collision });
	}

	void OnCollisionStay(Collision collision)
	{
		SendMessage("OnJellyCollisionStay", new JellyCollision { Collision = collision });
	}

	void OnCollisionExit(Collision collision)
	{
		SendMessage("OnJellyCollisionExit", new JellyCollision { Collision = collision });
	}
}
