using UnityEngine;

namespace Assets.scripts.com.sellelio.pk.core
{
    /// <summary>
    /// Holds a playing sound together with the time it was created. The creation time lets the
    /// sound be aged out against SOUND_DESTROY_DURATION.
    /// </summary>
    public class AudioNode
    {
        private string name; //音效名字
        private float creatTime; //音效创建时间
        private AudioSource audio; //音效

        public AudioNode(string name, AudioSource audio)
        {
            this.name = name;
            this.audio = audio;
            // Stamped with Time.time at construction, so it counts scaled game time since startup.
            this.creatTime = Time.time;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public float CreateTime
        {
            get { return creatTime; }
            set { creatTime = value; }
        }

        public AudioSource Audio
        {
            get { return audio; }
            set { audio = value; }
        }
    }
}
