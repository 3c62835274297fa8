using System.Collections;

public partial class GalvelioConfig
{
	/// <summary>
	/// Flattens the decoded config JSON into config.keyvalue under lower-cased keys: object members
	/// join with '.', array items get "[i]" and the array's length goes under ".count". For example
	/// {"gameServers":[{"host":"h","port":1}]} gives "gameservers.count" = "1",
	/// "gameservers[0].host" = "h" and "gameservers[0].port" = "1".
	/// </summary>
	void DigestObject(GameConfig config, object obj, string key)
	{
		string value = string.Empty;
		if (obj is IDictionary)
		{
			IDictionary table = (IDictionary)obj;
			foreach (object name in table.Keys)
			{
				DigestObject(config, table[name], key.Length == 0 ? name.ToString() : key + "." + name);
			}
		}
		else if (obj is IList)
		{
			IList list = (IList)obj;
			config.keyvalue[(key + ".count").ToLower()] = list.Count.ToString();
			for (int i = 0; i < list.Count; i++)
			{
				DigestObject(config, list[i], key + "[" + i + "]");
			}
		}
		else if (obj != null && IsTerminal(obj, ref value))
		{
			Log(key, value);
			config.keyvalue[key.ToLower()] = value;
		}
	}
}
