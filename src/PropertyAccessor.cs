/*
 * Exposes single axes of this object's world position, local position, local Euler rotation and
 * Rigidbody velocity as float properties; Loading, for example, writes XLocalPosition on its bar
 * segments. Each setter reads the current vector, replaces one component and writes the whole
 * vector back, so the other two axes keep their values. The Transform and Rigidbody are looked up
 * lazily and cached. The private Vector3 fields are scratch copies refilled on every access and
 * carry no state between calls.
 */
using UnityEngine;

public class PropertyAccessor : MonoBehaviour {
		//把position和rotation和scale和rigidbody的velocity值分别其中的xyz分别单独拿出来
	//这样才能方便写代码和调节attribute属性  这样虽然会节约一些时间但是也会产生内存上的浪费
	
	//Position
     #region Position
		
		private Transform _Transform;
		/// <summary>
		/// The first access caches transform, and later accesses reuse it.
		/// </summary>
		public Transform MyTransform
		{
			get{
				if(_Transform==null)
				{//如果为空的话就从当前的gameObject中获取 并返回
					_Transform = transform;
				}
				return _Transform;
			}
		}
		
		/// <summary>
		/// Scratch copy shared by the three world-position properties.
		/// </summary>
		private Vector3 MyPosition;
		public float XPosition
		{
			get
			{
				MyPosition = MyTransform.position;
				return MyPosition.x;
			}
			set
			{
				// Transform.position returns a Vector3 struct copy, so one axis cannot be assigned
				// in place; the copy is edited and assigned back.
				MyPosition = MyTransform.position;
				MyPosition.x = value;
				MyTransform.position = MyPosition;
			}
		}
		
		public float YPosition
		{
			get
			{
				MyPosition = MyTransform.position;
				return MyPosition.y;
			}
			set
			{
				MyPosition = MyTransform.position;
				MyPosition.y = value;
				MyTransform.position = MyPosition;
			}
		}
		
		public float ZPosition
		{
			get
			{
				MyPosition = MyTransform.position;
				return MyPosition.z;
			}
			set
			{
				MyPosition = MyTransform.position;
				MyPosition.z = value;
				MyTransform.position = MyPosition;
			}
		}
	 #endregion
		
		/// <summary>
		/// Scratch copy shared by the three local-position properties.
		/// </summary>
		private Vector3 MyLocalPosition;
		public float XLocalPosition
		{
			get{
				MyLocalPosition = MyTransform.localPosition;
				return MyLocalPosition.x;
			}
			set{
				MyLocalPosition = MyTransform.localPosition;
				MyLocalPosition.x = value;
				MyTransform.localPosition = MyLocalPosition;
			}
		}
		
		public float YLocalPosition
		{
			get{
				MyLocalPosition = MyTransform.localPosition;
				return MyLocalPosition.y;
			}
			set{
				MyLocalPosition = MyTransform.localPosition;
				MyLocalPosition.y = value;
				MyTransform.localPosition = MyLocalPosition;
			}
		}
		
		public float ZLocalPosition
		{
			get{
				MyLocalPosition = MyTransform.localPosition;
				return MyLocalPosition.z;
			}
			set{
				MyLocalPosition = MyTransform.localPosition;
				MyLocalPosition.z = value;
				MyTransform.localPosition = MyLocalPosition;
			}
		}
		
		//Rotaion
		private Vector3 MyLocalRotation;
		public float XLocalRotation
		{
			get{
				MyLocalRotation = MyTransform.localEulerAngles;
				return MyLocalRotation.x;
				
			}
			set{
				MyLocalRotation = MyTransform.localEulerAngles;
				// Mathf.Repeat wraps the value into [0, 360). For example, -90 becomes 270 and 370
				// becomes 10.
				value = Mathf.Repeat (value, 360f); 
				MyLocalRotation.x = value;
				MyTransform.localEulerAngles = MyLocalRotation;
			}
		}
		
		public float YLocalRotation
		{
			get{
				MyLocalRotation = MyTransform.localEulerAngles;
				return MyLocalRotation.y;
			}
			set{
				MyLocalRotation = MyTransform.localEulerAngles;
				
				value = Mathf.Repeat (value, 360f); 
				
				MyLocalRotation.y = value;
				MyTransform.localEulerAngles = MyLocalRotation;
			}
		}
		
		public float ZLocalRotation
		{
			get{
				MyLocalRotation = MyTransform.localEulerAngles;
				return MyLocalRotation.z;
			}
			set{
				MyLocalRotation = MyTransform.localEulerAngles;
				
				value = Mathf.Repeat (value, 360f); 
				
				MyLocalRotation.z = value;
				MyTransform.localEulerAngles = MyLocalRotation;
			}
		}
		
		
		private Rigidbody _rigidbody;
		private Vector3 _velocity;
		/// <summary>
		/// This uses the legacy rigidbody shortcut. If the object has none, the cache stays null
		/// and the lookup repeats on every access.
		/// </summary>
		public Rigidbody MyRigidbody
		{
			get{
				if(_rigidbody == null)
				{
					_rigidbody = rigidbody;
				}
				return _rigidbody;
			}
		}
		
		public float XVelocity
		{
			get
			{
				// Without a Rigidbody, each velocity getter returns 0.
				if(MyRigidbody != null)
				{
					_velocity = MyRigidbody.velocity;
					return _velocity.x;
				}
				return 0;
			}
			set
			{
				// Without a Rigidbody, the setter does nothing.
				if(MyRigidbody != null)
				{
					_velocity = MyRigidbody.velocity;
					_velocity.x = value;
					MyRigidbody.velocity = _velocity;
				}
				else
				{
	
				}
			}
		}
		
		public float YVelocity
		{
			get
			{
				if(MyRigidbody != null)
				{
					_velocity = MyRigidbody.velocity;
					return _velocity.y;
				}
				return 0;
			}
			set
			{
				if(MyRigidbody != null)
				{
					_velocity = MyRigidbody.velocity;
					_velocity.y = value;
					MyRigidbody.velocity = _velocity;
				}
				else
				{
	
				}
			}
		}
		
		public float ZVelocity
		{
			get
			{
				if(MyRigidbody != null)
				{
					_velocity = MyRigidbody.velocity;
					return _velocity.z;
				}
				return 0;
			}
			set
			{
				if(MyRigidbody != null)
				{
					_velocity = MyRigidbody.velocity;
					_velocity.z = value;
					MyRigidbody.velocity = _velocity;
				}
				else
				{
	
				}
			}
		}
		
}
