/*
 * Exposes single axes of a GameObject's world position, local position, local Euler rotation and
 * Rigidbody velocity as float properties, and draws editor icons at its position. Each setter
 * reads the whole vector, changes one component and writes the vector back, because Transform and
 * Rigidbody hand these vectors out as struct copies that cannot be edited in place. The Transform
 * and Rigidbody are looked up once and cached, and the private vector fields are only scratch
 * space reused between calls.
 */
using UnityEngine;

public class PropertyAccessor : MonoBehaviour {

	private Transform _Transform;

	/// <summary>
	/// Caches the component's own Transform on first access, so later reads skip the lookup.
	/// </summary>
	public Transform MyTransform {
		get {
			if (_Transform == null) {
				_Transform = transform;
			}
			return _Transform;
		}
	}
	
	private Vector3 MyPosition;
	
	public float XPosition {
		get {
			MyPosition = MyTransform.position;
			return MyPosition.x;
		}
		
		set {
			MyPosition = MyTransform.position;
			MyPosition.x = value;
			MyTransform.position = MyPosition;
		}
	}
	
	public float YPosition {
		get {
			MyPosition = MyTransform.position;
			return MyPosition.y;
		}
		
		set {
			MyPosition = MyTransform.position;
			MyPosition.y = value;
			MyTransform.position = MyPosition;
		}
	}
	
	public float ZPosition {
		get {
			MyPosition = MyTransform.position;
			return MyPosition.z;
		}
		
		set {
			MyPosition = MyTransform.position;
			MyPosition.z = value;
			MyTransform.position = MyPosition;
		}
	}
	
	private Vector3 MyLocalPosition;
	
	public float XLocalPosition {
		get {
			MyLocalPosition = MyTransform.localPosition;
			return MyLocalPosition.x;
		}
		
		set {
			MyLocalPosition = MyTransform.localPosition;
			MyLocalPosition.x = value;
			MyTransform.localPosition = MyLocalPosition;
		}
	}
	
	public float YLocalPosition {
		get {
			MyLocalPosition = MyTransform.localPosition;
			return MyLocalPosition.y;
		}
		
		set {
			MyLocalPosition = MyTransform.localPosition;
			MyLocalPosition.y = value;
			MyTransform.localPosition = MyLocalPosition;
		}
	}
	
	public float ZLocalPosition {
		get {
			MyLocalPosition = MyTransform.localPosition;
			return MyLocalPosition.z;
		}
		
		set {
			MyLocalPosition = MyTransform.localPosition;
			MyLocalPosition.z = value;
			MyTransform.localPosition = MyLocalPosition;
		}
	}
	
	private Vector3 MyLocalRotation;
	
	public float XLocalRotation {
		get {
			MyLocalRotation = MyTransform.localEulerAngles;
			return MyLocalRotation.x;
		}
		
		// Wraps the angle into [0, 360) before writing, so -90 is stored as 270 and 450 as 90; the
		// Y and Z setters below do the same.
		set {
			MyLocalRotation = MyTransform.localEulerAngles;
			value = Mathf.Repeat(value, 360f);
			MyLocalRotation.x = value;
			MyTransform.localEulerAngles = MyLocalRotation;
		}
	}
	
	public float YLocalRotation {
		get {
			MyLocalRotation = MyTransform.localEulerAngles;
			return MyLocalRotation.y;
		}
		
		set {
			MyLocalRotation = MyTransform.localEulerAngles;
			value = Mathf.Repeat(value, 360f);
			MyLocalRotation.y = value;
			MyTransform.localEulerAngles = MyLocalRotation;
		}
	}
	
	public float ZLocalRotation {
		get {
			MyLocalRotation = MyTransform.localEulerAngles;
			return MyLocalRotation.z;
		}
		
		set {			
			MyLocalRotation = MyTransform.localEulerAngles;
			value = Mathf.Repeat(value, 360f);
			MyLocalRotation.z = value;
			MyTransform.localEulerAngles = MyLocalRotation;
		}
	}
	
	private Rigidbody _rigidbody;
	
	/// <summary>
	/// Caches the attached Rigidbody through the component's rigidbody shortcut; when there is none
	/// the field stays null and the lookup repeats on every read.
	/// </summary>
	public Rigidbody MyRigidbody {
		get {
			if (_rigidbody == null) {
				_rigidbody = rigidbody;
			}
			return _rigidbody;
		}
	}
	
	
	private Vector3 _velocity;
	
	/// <summary>
	/// Without a Rigidbody the velocity getters return 0 and the setters do nothing, so these axes
	/// can be used on objects that have no physics body.
	/// </summary>
	public float XVelocity {
		get {
			if (MyRigidbody != null) {
				_velocity = MyRigidbody.velocity;
				return _velocity.x;
			}
			return 0f;
		}
		
		set {
			if (MyRigidbody != null) {
				_velocity = MyRigidbody.velocity;
				_velocity.x = value;
				MyRigidbody.velocity = _velocity;
			}
		}
	}
	
	public float YVelocity {
		get {
			if (MyRigidbody != null) {
				_velocity = MyRigidbody.velocity;
				return _velocity.y;
			}
			return 0f;
		}
		
		set {
			if (MyRigidbody != null) {
				_velocity = MyRigidbody.velocity;
				_velocity.y = value;
				MyRigidbody.velocity = _velocity;
			}
		}
	}
	
	public float ZVelocity {
		get {
			if (MyRigidbody != null) {
				_velocity = MyRigidbody.velocity;
				return _velocity.z;
			}
			return 0f;
		}
		
		set {
			if (MyRigidbody != null) {
				_velocity = MyRigidbody.velocity;
				_velocity.z = value;
				MyRigidbody.velocity = _velocity;
			}
		}
	}
	
	
	
	/// <summary>
	/// Draws the icon in the Scene view for every object carrying this component, and a second icon
	/// when it is selected; Unity loads both images by file name from the project's Gizmos folder.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(MyTransform.position, "Accessor.png", true);
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.DrawIcon(MyTransform.position, "AccessorSelect.png", true);
	}
}
