// Stand-in for UnityEngine.Transform: a pose through the parent chain (scale taken per axis).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 position_ = Vector3.zero;
		Quaternion rotation_ = Quaternion.identity;
		Vector3 scale_ = Vector3.one;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return position_; } set { position_ = value; } }
		public Quaternion localRotation { get { return rotation_; } set { rotation_ = value; } }
		public Vector3 localScale { get { return scale_; } set { scale_ = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale_ : Vector3.Scale(parentTransform.lossyScale, scale_); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 position
		{
			get { return parentTransform == null ? position_ : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, position_); }
			set { position_ = parentTransform == null ? value : Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? rotation_ : parentTransform.rotation * rotation_; }
			set { rotation_ = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				scale_ = value == null ? s : Divide(s, value.lossyScale);
				Engine.Refresh(gameObject);
			}
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
	}
}
