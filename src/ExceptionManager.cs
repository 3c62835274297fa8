using System;

public enum eEXCEPTION
{
	FAILED_NULL,
}

/// <summary>Raises the project's coded exceptions.</summary>
public static class ExceptionManager
{
	public static void ThrowException(eEXCEPTION code)
	{
		throw new Exception("eEXCEPTION." + code);
	}
}
