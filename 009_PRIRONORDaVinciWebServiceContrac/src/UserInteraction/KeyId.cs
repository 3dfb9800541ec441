using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.UserInteraction
{
  /// <summary>
  /// The key identifiers.
  /// </summary>
  [XmlType (Namespace = Constants.XML_NAMESPACE, TypeName = "KeyId", IncludeInSchema = true)]
  [MultilineDescription ("The key identifiers.")]
  public enum KeyId
  {
    /// <summary>
    /// The standby key.
    /// </summary>
    [MultilineDescription ("The standby key.")]    
    Standby = 0,
    /// <summary>
    /// The power on key.
    /// </summary>
    [MultilineDescription ("The power on key.")]        
    PowerOn = 1,
    /// <summary>
    /// The tare key.
    /// </summary>
    [MultilineDescription ("The tare key.")]        
    Tare = 2,
    /// <summary>
    /// The zero key.
    /// </summary>
    [MultilineDescription ("The zero key.")]        
    Zero = 3,
    /// <summary>
    /// The home key.
    /// </summary>
    [MultilineDescription ("The home key.")]        
    Home = 4,
    /// <summary>
    /// The left door key.
    /// </summary>
    [MultilineDescription ("The left door key.")]        
    DoorLeft = 5,
    /// <summary>
    /// The right door key.
    /// </summary>
    [MultilineDescription ("The right door key.")]        
    DoorRight = 6,
    /// <summary>
    /// The door key.
    /// </summary>
    [MultilineDescription ("The door key.")]        
    Door = 7,
    /// <summary>
    /// The add result key.
    /// </summary>
    [MultilineDescription ("The add result key.")]        
    AddResult = 8,
    /// <summary>
    /// The light barrier key.
    /// </summary>
    [MultilineDescription ("The light barrier key.")]        
    LightBarrier = 9
  }
}
