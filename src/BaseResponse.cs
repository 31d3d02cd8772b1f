/*
 * Generic base whose static FromJSON parses JSON text into the response type T.
 */
using System.Xml.Serialization;
using UnityEngine;
using LitJson;

public class BaseResponse<T>
{
    public BaseResponse ()
	{

	}


	public static T FromJSON(string jsonString)
    {
        return JsonMapper.ToObject<T>(jsonString);
    }


}
