using UnityEngine;
using Bravotec.Server;
using Bravotec.Security;
using Bravotec.Constants;

namespace Bravotec.Routines
{
	public class MoveTo : InternRoutines 
	{
		bool isInRange;
		Transform trs;
		Vector2 endPoint;

		/// <summary>
		/// Puts trs at endPoint; the constructor starts the routine right away.
		/// </summary>
		public MoveTo(Transform trs,Vector2 endPoint)
		{
			this.trs = trs;
			this.endPoint = endPoint;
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
				trs.position = new Vector3(endPoint.x, endPoint.y, trs.position.z);
				isInRange = (Vector2)trs.position == endPoint;
			}
		}
	}
}
