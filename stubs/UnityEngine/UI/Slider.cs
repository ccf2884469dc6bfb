// Stand-in for UnityEngine.UI.Slider (Unity UI): a value clamped to its range; onValueChanged is raised when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float mMinValue;
        float mMaxValue = 1f;
        float mValue;
        bool mWholeNumbers;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return mMinValue; } set { mMinValue = value; Set(mValue); } }
        public float maxValue { get { return mMaxValue; } set { mMaxValue = value; Set(mValue); } }
        public bool wholeNumbers { get { return mWholeNumbers; } set { mWholeNumbers = value; Set(mValue); } }
        public float value { get { return mValue; } set { Set(value); } }

        void Set(float v)
        {
            // Min above max gives minValue here; Unity gives maxValue to inputs not below
            // minValue.
            v = Math.Clamp(v, mMinValue, Math.Max(mMinValue, mMaxValue));
            if (mWholeNumbers) v = (float)Math.Round(v);
            if (v == mValue) return;
            mValue = v;
            onValueChanged.Invoke(v);
        }
    }
}
