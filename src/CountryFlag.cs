using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flag pictures, each sprite named by its country code ("TW", "US"...). An unknown or
/// empty country gets defaultFlag.
/// </summary>
public class CountryFlag : MonoBehaviour
{
    public static CountryFlag instance;

    public List<Sprite> flagImgList = new List<Sprite>();
    public Sprite defaultFlag;

    void Awake()
    {
        instance = this;
    }

    public Sprite getCountryFlagByName(string country)
    {
        foreach (Sprite flag in flagImgList)
        {
            if (string.Equals(flag.name, country, System.StringComparison.OrdinalIgnoreCase))
            {
                return flag;
            }
        }
        return defaultFlag;
    }

    public Sprite getMyCountry()
    {
        return getCountryFlagByName(Fantasy.instance.playerData.Country);
    }
}
