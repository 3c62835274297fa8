/*
 * Static helpers for Facebook data. They build profile picture paths and turn MiniJSON output into
 * dictionaries and lists with added keys such as "image" and "fbusn", which hold the numeric id as
 * a string. Each parser expects the response to deserialize to a JSON object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FacebookUtil : ScriptableObject
{
	/// <summary>
	/// Zero width or height and a null type are left out of the query. For example, ("123", 50, 0,
	/// null) gives "123/picture?g&amp;width=50", and with no parameters only "123/picture" is
	/// returned.
	/// </summary>
	public static string GetPictureURL(string facebookID, int width, int height, string type)
	{
		string url = string.Format("{0}/picture", facebookID);
		string query = (width != 0) ? "&width=" + width.ToString() : string.Empty;
		query += (height != 0) ? "&height=" + height.ToString() : string.Empty;
		query += (type != null) ? "&type=" + type : string.Empty;
		if (query != string.Empty)
		{
			url = url + "?g" + query;
		}
		return url;
	}
	
	public static void FriendPictureCallback(FBResult result)
	{
		if (result.Error != null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Returns false for null or empty input or when "is_logged_in" is missing. Otherwise the value
	/// is cast directly to bool.
	/// </summary>
	public static bool IsFacebookLoginSuccess( string response )
	{
		if( string.IsNullOrEmpty(response) )
		{
			return false;
		}
		IDictionary<string, object> responseData = Facebook.MiniJSON.Json.Deserialize(response) as IDictionary<string, object>;
		if( responseData.ContainsKey("is_logged_in") )
		{
			return (bool)responseData["is_logged_in"];
		}
		return false;
	}

	/// <summary>
	/// Uses only the first element of "data". It copies "pic" to "image" and adds "fbusn" from
	/// "uid", parsed from a string or taken as a number; any other uid type leaves "0". Returns
	/// null when "data" is absent.
	/// </summary>
	public static Dictionary<string, object> DeserializeJSONProfile(string response)
	{
		IDictionary<string, object> responseData = Facebook.MiniJSON.Json.Deserialize(response) as IDictionary<string, object>;
		object objName;
		List<object> profile = new List<object>();
		if (responseData.TryGetValue ("data", out objName))
		{
			profile = (List<object>) objName;
			Dictionary<string, object> p = (Dictionary<string, object>) profile [0];
			if( p != null )
			{
				p.Add("image", (string) p["pic"] );
				long fbusn = 0;
				if( IsType(p["uid"], "System.String") )
				{
					fbusn = Convert.ToInt64((string)p["uid"]);
				}
				else if( IsType(p["uid"], "System.Int32") || IsType(p["uid"], "System.Int64") )
				{
					fbusn = (long)p["uid"];
				}
				p.Add("fbusn", Convert.ToString(fbusn));
			}
			return p;
		}
		
		return null;
	}
	
	/// <summary>
	/// Reads friends.data. Each entry gains "image" from picture.data.url and "is_silhouette".
	/// Because Dictionary.Add is used, an entry must not already have either key. Missing "friends"
	/// yields an empty list.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response)
	{
		IDictionary<string, object> responseData = Facebook.MiniJSON.Json.Deserialize(response) as IDictionary<string, object>;
		object objName;
		List<object> friends = new List<object>();
		if (responseData.TryGetValue ("friends", out objName))
		{
			friends = (List<object>) ((Dictionary <string,object>) objName)["data"];
		}
		for (int idx = 0; idx < friends.Count; idx++)
		{
			Dictionary <string,object> f = (Dictionary <string,object>) friends[idx];
			Dictionary <string,object> pic = (Dictionary <string,object>) f["picture"];
			Dictionary <string,object> pic2 = (Dictionary <string,object>) pic["data"];
			string pictureURL = (string) pic2["url"];
			bool isSilhouette = (bool) pic2["is_silhouette"];
			
			f.Add("image", pictureURL);
			f.Add("is_silhouette", isSilhouette);
			f["name"] = (string) f["name"];
		}
		return friends;
	}

	/// <summary>
	/// Parses each id into "fbusn" the same way DeserializeJSONProfile handles uid. An entry
	/// without "picture" gets an empty "image". An entry whose picture lacks data or url gets no
	/// "image" key at all.
	/// </summary>
	public static List<object> DeserializeJSONAppFriends(string response)
	{
		IDictionary<string, object> responseData = Facebook.MiniJSON.Json.Deserialize(response) as IDictionary<string, object>;
		object objName;
		List<object> friends = new List<object>();
		if (responseData.TryGetValue ("data", out objName))
		{
			friends = (List<object>) objName;
			
			for (int idx = 0; idx < friends.Count; idx++)
			{			
				Dictionary <string,object> f = (Dictionary <string,object>) friends[idx];
				long fbusn = 0;
				
				if( IsType(f["id"], "System.String") )
				{
					fbusn = Convert.ToInt64((string)f["id"]);
				}
				else if( IsType(f["id"], "System.Int32") || IsType(f["id"], "System.Int64") )
				{
					fbusn = (long)f["id"];
				}
				f.Add("fbusn", Convert.ToString(fbusn));
				
				string pictureURL = string.Empty;
				if( f.ContainsKey("picture") )
				{
					Dictionary <string,object> picture = (Dictionary <string,object>) f["picture"];
					if( picture != null )
					{
						if( picture.ContainsKey("data") )
						{
							Dictionary <string,object> data = (Dictionary <string,object>) picture["data"];
							if( data != null )
							{
								if( data.ContainsKey("url") )
								{
									pictureURL = (string) data["url"];
									f.Add("image", pictureURL);
								}
							}
						}
					}
				}
				else
				{
					f.Add("image", string.Empty);
				}
			}
		}

		
		return friends;
	}
	
	/// <summary>
	/// Each entry's "data" field is itself a JSON string and is parsed a second time. Its name,
	/// image and value are copied to sender_* keys, and sender_uid and created_time are stored as
	/// strings.
	/// </summary>
	public static List<object> JsonGetMyAppNoti(string response)
	{
		IDictionary<string, object> responseData = Facebook.MiniJSON.Json.Deserialize(response) as IDictionary<string, object>;
		object objName;
		List<object> friends = new List<object>();
		if (responseData.TryGetValue ("data", out objName))
		{
			friends = (List<object>) objName;
			
			for (int idx = 0; idx < friends.Count; idx++)
			{
				Dictionary <string,object> f = (Dictionary <string,object>) friends[idx];
				
				long sender_uid = (long)f["sender_uid"];
				long time = (long)f["created_time"];
				
				string data = (string)f["data"];
				IDictionary<string, object> dic = Facebook.MiniJSON.Json.Deserialize(data) as IDictionary<string, object>;
				
				if (dic.ContainsKey("name"))
					f["sender_name"] = (string)dic["name"];
				if (dic.ContainsKey("image"))
					f["sender_image"] = (string)dic["image"];
				if (dic.ContainsKey("value"))
					f["sender_value"] = (string)dic["value"];
				f["sender_fbusn"] = Convert.ToString(sender_uid);
				f["time"] = Convert.ToString(time);
			}
		}
		return friends;
	}
	
	/// <summary>
	/// Returns the first element of "data", or null when "data" is absent.
	/// </summary>
	public static Dictionary<string, object> DeserializeJSONPermissions(string response)
	{
		IDictionary<string, object> responseData = Facebook.MiniJSON.Json.Deserialize(response) as IDictionary<string, object>;
		object objName;
		List<object> permissions = new List<object>();
		if (responseData.TryGetValue ("data", out objName))
		{
			permissions = (List<object>) objName;
			
			Dictionary <string,object> p = (Dictionary <string,object>) permissions[0];
			
			return p;
		}

		return null;
	}

	/// <summary>
	/// Compares the full runtime type name, ignoring case, such as "System.String".
	/// </summary>
	private static bool IsType(object obj, string type)
	{
		return string.Equals(obj.GetType().ToString(), type, StringComparison.OrdinalIgnoreCase);
	}
}
