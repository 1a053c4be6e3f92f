// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
namespace UnityEngine
{
    /// <summary>
    /// A blank animation clip: a name and a length in seconds, nothing to pose.
    /// The stand-in's constructor AnimationClip(name, length) makes one for the host.
    /// </summary>
    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }

        public WrapMode wrapMode { get; set; }

        /// <summary>Poses the object as the clip is at that time: a blank clip poses nothing.</summary>
        public void SampleAnimation(GameObject go, float time)
        {
        }
    }
}
