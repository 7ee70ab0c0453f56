using System.Runtime.InteropServices;

namespace FSModuleDtm
{
  /// <summary>
  /// Represent a bus category for the child handling in the PAC
  /// </summary>
  [ComVisible(false)]
  public class BusCategory 
  {
    private string m_BusGuid = "";
    private string m_BusName = "";
    private CWBaseDefinitions.COMMTYPE m_CommType = CWBaseDefinitions.COMMTYPE.NONE;

    /// <summary>
    /// Initializes a new instance of the <see cref="BusCategory"/> class.
    /// </summary>
    /// <param name="guid">The bus guid.</param>
    /// <param name="name">The bus name.</param>
    /// <param name="commtype">The corresponding communication protocol.</param>
    public BusCategory(string guid, string name, CWBaseDefinitions.COMMTYPE commtype)
    {
      m_BusGuid = guid;
      m_BusName = name;
      m_CommType = commtype;
    }

    /// <summary>
    /// Gets the bus guid.
    /// </summary>
    /// <value>The bus unique identifier.</value>
    public string BusGuid
    {
      get { return m_BusGuid; }
    }

    /// <summary>
    /// Gets the bus name.
    /// </summary>
    /// <value>The name of the bus.</value>
    public string BusName
    {
      get { return m_BusName; }
    }

    /// <summary>
    /// Gets the type of the comm.
    /// </summary>
    /// <value>The type of the comm.</value>
    public CWBaseDefinitions.COMMTYPE CommType
    {
      get { return m_CommType; }
    }
  }
}
