/// <summary>
/// Plain data holders: xmlLimitJoint carries an index, a name and min/max bounds for X, Y, Z and W,
/// and xmlSystemStrings holds an index with one string property per suffix such as kr, en and jp,
/// plus an empty parameterless constructor.
/// </summary>
public class xmlLimitJoint
{
    public int index;
    public string name;
    public float minX, maxX, minY, maxY, minZ, maxZ, minW, maxW;
}

#region

/// <summary>
/// 
/// xml System Strings
/// 
/// </summary>
public class xmlSystemStrings
{
    public xmlSystemStrings()
    {
    }

    public int index { get; set; }
    public string str_kr { get; set; }
    public string str_en { get; set; }
    public string str_jp { get; set; }
    public string str_cn_kan { get; set; }
    public string str_cn_simp { get; set; }
    public string str_ru { get; set; }
    public string str_id { get; set; }

    public string str_es { get; set; }
    public string str_pt { get; set; }
    public string str_de { get; set; }
    public string str_fr { get; set; }
    public string str_vi { get; set; }
    public string str_ar { get; set; }
}
#endregion
