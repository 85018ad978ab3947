/*
 * Base for routines, with empty overridable Start and Update hooks.
 */
using UnityEngine;

namespace Bravotec.Routines
{
	public class InternRoutines {

		public InternRoutines()
		{
		}

		protected virtual void Start()
		{
		}


		protected virtual void Update()
		{
		}
	
	}

}
