using UnityEngine;
using Bravotec.Server;
using Bravotec.Security;
using Bravotec.Constants;

namespace Bravotec.Routines
{
	public class MoveTo : InternRoutines 
	{
		bool isInRange;

		/// <summary>
		/// Both arguments go unused; the constructor starts the routine right away.
		/// </summary>
		public MoveTo(Transform trs,Vector2 endPoint)
		{
			Start();

		}

		protected override void Start()
		{
			Update();
		}

		protected override void Update()
		{
			while(!isInRange)
			{
			}
		}
	}
}
