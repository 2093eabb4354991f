// Stand-in for the maker's RSG.Pipeline library (no registry serves it): 3ds Max scene types.
using System;
using RSG.Base.Attributes;

namespace RSG.Pipeline.Core
{
    /// <summary>
    /// Kind of a 3ds Max scene; the XmlConstant is its max_type in the content tree.
    /// </summary>
    public enum SceneType
    {
        [XmlConstant("map")]
        Map = 0,

        [XmlConstant("interior")]
        Interior = 1,

        [XmlConstant("lod")]
        LOD = 2,

        [XmlConstant("occlusion")]
        Occlusion = 3,

        [XmlConstant("props")]
        Props = 4,

        [XmlConstant("ped")]
        Ped = 5,

        [XmlConstant("ped_outfit")]
        PedOutfit = 6,

        [XmlConstant("weapon")]
        Weapon = 7,
    }
}
