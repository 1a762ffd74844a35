using System.Collections.Generic;
using System.Globalization;

public class FirebaseSettings
{
    public Difficulty GameDifficulty;
    public AdInfo AdInfo;
    public List<ABTestParameter> ABTestParameters = new List<ABTestParameter>();

    /// <summary>
    /// Null when the settings have no parameter of that name, so callers keep their defaults.
    /// </summary>
    public ABTestParameter GetABTestParameter(string name)
    {
        return ABTestParameters.Find(parameter => parameter.Name == name);
    }
}

public class ABTestParameter
{
    public string Name;
    public string Value;

    public int GetValueInt()
    {
        return int.Parse(Value, CultureInfo.InvariantCulture);
    }

    public float GetValueFloat()
    {
        return float.Parse(Value, CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// Interstitials show on plays past AdShowMinValue that are a multiple of AdShowPeriod.
/// </summary>
public class AdInfo
{
    public int AdShowMinValue;
    public int AdShowPeriod;
}
