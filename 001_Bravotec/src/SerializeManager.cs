/*
 * Derives SerializeManager from BaseManager, overriding its Begin hook and exposing a
 * parameterless Serialize entry point.
 */
using UnityEngine;
using static Bravotec.Generics.GeneralData;
using System.Runtime.Serialization.Formatters.Binary;
using Bravotec.Server;
using Bravotec.Generics;

public class SerializeManager : BaseManager<SerializeManager> {
	
	public override void Begin () {
		int x = 0;
		x++;
	}

	public void Serialize() {
		
	}
}
