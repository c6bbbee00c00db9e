using UnityEngine;

namespace MoreMountains.CorgiEngine
{	
	/// <summary>
	/// An auto destroy particle system class, used in conjunction with the ParticleSystem component, this will destroy its target when the particle system is done playing
	/// </summary>
	public class AutoDestroyParticleSystem : MonoBehaviour 
	{
		/// if this is true, the particle system's parent, if there's one, will be destroyed too
		public bool DestroyParent;
		
		protected ParticleSystem _particleSystem;

		protected virtual void Start () 
		{
			// Requires a ParticleSystem on the same object, or Update throws.
			_particleSystem = GetComponent< ParticleSystem >();		
		}

		protected virtual void Update () 
		{
			// A system that is not playing at its first Update is destroyed straight away.
			if (_particleSystem.isPlaying)
				return;

			if ((transform.parent!=null) && DestroyParent)
			{
				// Destroying the parent also removes this object and its siblings.
				Destroy(transform.parent.gameObject);
			}
			Destroy(gameObject);
		}
	}	
}
