namespace parsemania.Properties
{
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  internal class Resources_fr {
    
    private static global::System.Resources.ResourceManager _resMgr;
    
    private static global::System.Globalization.CultureInfo _resCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources_fr() {}
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
      get {
        if ((_resMgr == null)) {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("parsemania.Properties.Resources.fr", typeof(Resources_fr).Assembly);
          _resMgr = temp;
        }
        return _resMgr;
      }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
      get {
        return _resCulture;
      }
      set {
        _resCulture = value;
      }
    }
    
    public static System.Drawing.Bitmap background {
      get {
        object obj = ResourceManager.GetObject("background", _resCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
    
    public static string dmgtype_burn {
      get {
        return ResourceManager.GetString("dmgtype_burn", _resCulture);
      }
    }
    
    public static string dmgtype_crush {
      get {
        return ResourceManager.GetString("dmgtype_crush", _resCulture);
      }
    }
    
    public static string dmgtype_freeze {
      get {
        return ResourceManager.GetString("dmgtype_freeze", _resCulture);
      }
    }
    
    public static string dmgtype_pierce {
      get {
        return ResourceManager.GetString("dmgtype_pierce", _resCulture);
      }
    }
    
    public static string dmgtype_slash {
      get {
        return ResourceManager.GetString("dmgtype_slash", _resCulture);
      }
    }
    
    public static string dmgtype_smite {
      get {
        return ResourceManager.GetString("dmgtype_smite", _resCulture);
      }
    }
    
    public static string dmgtype_zap {
      get {
        return ResourceManager.GetString("dmgtype_zap", _resCulture);
      }
    }
    
    public static System.Drawing.Bitmap logo {
      get {
        object obj = ResourceManager.GetObject("logo", _resCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
    
    public static string misstype_block {
      get {
        return ResourceManager.GetString("misstype_block", _resCulture);
      }
    }
    
    public static string misstype_blocks {
      get {
        return ResourceManager.GetString("misstype_blocks", _resCulture);
      }
    }
    
    public static string misstype_miss {
      get {
        return ResourceManager.GetString("misstype_miss", _resCulture);
      }
    }
    
    public static string misstype_misses {
      get {
        return ResourceManager.GetString("misstype_misses", _resCulture);
      }
    }
    
    public static string misstype_parries {
      get {
        return ResourceManager.GetString("misstype_parries", _resCulture);
      }
    }
    
    public static string misstype_parry {
      get {
        return ResourceManager.GetString("misstype_parry", _resCulture);
      }
    }
    
    public static string misstype_riposte {
      get {
        return ResourceManager.GetString("misstype_riposte", _resCulture);
      }
    }
    
    public static string misstype_ripostes {
      get {
        return ResourceManager.GetString("misstype_ripostes", _resCulture);
      }
    }
    
    public static string regex_heal1 {
      get {
        return ResourceManager.GetString("regex_heal1", _resCulture);
      }
    }
    
    public static string regex_hit1 {
      get {
        return ResourceManager.GetString("regex_hit1", _resCulture);
      }
    }
    
    public static string regex_hit2 {
      get {
        return ResourceManager.GetString("regex_hit2", _resCulture);
      }
    }
    
    public static string regex_hit3 {
      get {
        return ResourceManager.GetString("regex_hit3", _resCulture);
      }
    }
    
    public static string regex_hit4 {
      get {
        return ResourceManager.GetString("regex_hit4", _resCulture);
      }
    }
    
    public static string regex_ignore1 {
      get {
        return ResourceManager.GetString("regex_ignore1", _resCulture);
      }
    }
    
    public static string regex_miss1 {
      get {
        return ResourceManager.GetString("regex_miss1", _resCulture);
      }
    }
    
    public static string regex_miss2 {
      get {
        return ResourceManager.GetString("regex_miss2", _resCulture);
      }
    }
    
    public static string regex_time {
      get {
        return ResourceManager.GetString("regex_time", _resCulture);
      }
    }
    
    public static string regex_ward1 {
      get {
        return ResourceManager.GetString("regex_ward1", _resCulture);
      }
    }
  }
}
