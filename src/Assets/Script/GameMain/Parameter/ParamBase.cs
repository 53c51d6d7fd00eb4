/*
 * Base record for every parameter table. It holds a name, a numeric id, and four-slot arrays of
 * display names and descriptions indexed by language. Sorting and the ID reported through GetID
 * both use name, not the numeric id.
 */
using UnityEngine;

public class ParamBase : EL_IDMapValue<string>, System.IComparable<ParamBase>
{
    public string   name;
    public int      id;
	public string[] viewName     = new string[4];
	public string[] description  = new string[4];

    /// <summary>
    /// Field initializers have already made both arrays four long before this runs, so the loop
    /// covers every slot.
    /// </summary>
    public ParamBase()
    {
        if (viewName == null || viewName.Length <= 0)
        {
            viewName = new string[4];
        }
        if (description == null || description.Length <= 0)
        {
            description = new string[4];
        }
        string set_vn = string.Empty;
        string set_desc = string.Empty;
        for (int lc = 0; lc < 4; lc++)
        {
            viewName[lc] = set_vn;
            description[lc] = set_desc;
        }
    }

	public string GetViewName(int num)
	{
		return viewName[num];
	}
	/// <summary>
	/// The current language comes from Property.LanguageIndex, which must be 0 to 3, or the array
	/// index throws.
	/// </summary>
	public string GetViewNameCurrent()
	{
		return GetViewName(Property.LanguageIndex);
	}

	public string GetDescription(int num)
	{
		return description[num];
	}
	public string GetDescriptionCurrent()
	{
		return GetDescription(Property.LanguageIndex);
	}

    public string GetID()
    {
        return name;
    }

    /// <summary>
    /// Orders records by name with string.CompareTo, which is culture-sensitive.
    /// </summary>
    public int CompareTo(ParamBase other)
    {
        return name.CompareTo(other.name);
    }

}
