using System;

/// <summary>
/// The steps of the Opening: each names a method of Opening and the time, in seconds of the music,
/// at which it runs.
/// </summary>
[Serializable]
public class SectionJSON
{
	public SectionData[] section;
}

[Serializable]
public class SectionData
{
	public float time;
	public string function;
}
