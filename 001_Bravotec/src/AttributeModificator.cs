using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Method)]
public class AttributeModificator : Attribute 
{
	public string url;

	private GameObject gObjRef;
	
	class GetPost : MonoBehaviour
	{
		public WWW GetRequest(WWW request)
		{
			StartCoroutine(WaitForRequest(request));
			return request;
		}
		
		private IEnumerator WaitForRequest(WWW request)
		{
			yield return request;
		}
		
	}
	
	public AttributeModificator(string url, Type data)
	{	
	}
}
