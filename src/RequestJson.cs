/*
 * Collects string key/value pairs, with ints stored as their decimal text, and serializes them as
 * one JSON object through MiniJSON.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class RequestJson
{
	protected Dictionary<string, string> JsonDictionary;

	public RequestJson()
	{
		JsonDictionary = new Dictionary<string, string>();
	}
	public RequestJson(RequestJson _json)
	{
		// The dictionary is copied, so fields added later to either object do not show up in the
		// other.
		JsonDictionary = new Dictionary<string, string>( _json.JsonDictionary );
	}

	public void AddField(string key, string param)
	{
		// Dictionary.Add throws on a duplicate key.
		JsonDictionary.Add(key, param);
	}
	public void AddField(string key, int param)
	{
		JsonDictionary.Add(key, param.ToString());
	}
	public string ToJsonString()
	{
		return Json.Serialize( JsonDictionary );
	}
	public int GetCount()
	{
		return JsonDictionary.Count;
	}
}
