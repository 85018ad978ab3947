using UnityEngine;
namespace Bravotec.Routines
{
	public class WaitForInternetConnection : InternRoutines, System.Collections.IEnumerator {

		/// <summary>
		/// Yielded from a coroutine, it keeps the coroutine waiting while the internet is not reachable
		/// (Unity runs a yielded IEnumerator until its MoveNext returns false).
		/// </summary>
		public WaitForInternetConnection()
		{

		}

		public bool MoveNext()
		{
			return Application.internetReachability == NetworkReachability.NotReachable;
		}

		public object Current { get { return null; } }

		public void Reset()
		{
		}
	
	}

}
