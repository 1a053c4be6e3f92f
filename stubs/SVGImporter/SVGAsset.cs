// Stand-in for the SVGImporter renderer: it holds what it is told and draws nothing.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// A vector graphic: a blank placeholder known by its name (make one with
    /// ScriptableObject.CreateInstance&lt;SVGAsset&gt;() and set its name).
    /// </summary>
    public class SVGAsset : ScriptableObject
    {
    }
}
