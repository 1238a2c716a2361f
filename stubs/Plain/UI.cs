// Part of the stand-in for Unity (UnityEngine.UI), because the real engine cannot be had here.
using System;

namespace UnityEngine.UI
{
    /// <summary>A UI button; its enabled flag is all the game uses.</summary>
    public class Button : Behaviour
    {
    }

    /// <summary>A UI label.</summary>
    public class Text : Behaviour
    {
        public string text;
    }

    /// <summary>A UI image: keeps its sprite and color (white until set).</summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>A UI scrollbar: value from 0 to 1, as Unity clamps it.</summary>
    public class Scrollbar : Behaviour
    {
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, 0f, 1f); }
        }
    }
}
