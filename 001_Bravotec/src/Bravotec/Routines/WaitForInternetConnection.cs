using UnityEngine;
namespace Bravotec.Routines
{
	public class WaitForInternetConnection : InternRoutines {

		/// <summary>
		/// Has no behavior beyond the base class.
		/// </summary>
		public WaitForInternetConnection()
		{

		}


	
	}

}
