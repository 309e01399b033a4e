/*
 * Holds one device parameter as a raw float, together with its range, scale and a list of
 * defaults, and raises change notifications for data binding. Value and UIValue are two views of
 * the same field, with UIValue = (Value - offset) / zoom, and setting either one raises
 * PropertyChanged for both names. Clear restores the default picked by SetDefaultIdx.
 */
namespace Norremex.APSM.Struct
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    public class Property : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for the explicit event accessors; it is null while nothing is
        /// subscribed, which the setters check before raising.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        } 
        private float value;
        /// <summary>
        /// Needs at least one element, because the constructor takes element 0 as the starting
        /// value.
        /// </summary>
        public readonly float[] defaultValue;
        private int defaultIdx = 0;
        public readonly float minValue;
        public readonly float maxValue;
        public readonly float zoom;
        public readonly float offset;

        public Property(float minValue, float maxValue, float defaultValue, float zoom, float offset)
            : this(minValue, maxValue, new float[] { defaultValue }, zoom, offset)
        {
        }

        public Property(float minValue, float maxValue, float[] defaultValue, float zoom, float offset)
        {            
            this.value = defaultValue[0];
            this.defaultValue = defaultValue;

            this.minValue = minValue;
            this.maxValue = maxValue;
            this.zoom = zoom;
            this.offset = offset;
        }

        public float Value
        {
            get { return value; }
            set 
            {
                // Stores the raw value as given, without clamping to minValue or maxValue, and
                // also notifies UIValue because it derives from this field.
                this.value = value;
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs("Value"));
                    this._propertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public float UIValue
        {                        
            // For example, with zoom 10 and offset 0, raw 235 gives UIValue 23.5, and setting
            // UIValue to 23.5 stores 23.5 * 10 + 0 = 235.
            get { return (value - offset) / zoom; }
            set
            {
                this.value = value * zoom + offset;
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs("Value"));
                    this._propertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public float UIMaxValue
        {
            // A negative zoom flips the bounds: with min 0, max 100, zoom -1 and offset 100,
            // UIMaxValue = (0 - 100) / -1 = 100 and UIMinValue = (100 - 100) / -1 = 0.
            get { return ((zoom >= 0 ? maxValue : minValue) - offset) / zoom; }
        }

        public float UIMinValue
        {
            get { return ((zoom >= 0 ? minValue : maxValue) - offset) / zoom; }
        }

        public void SetDefaultIdx(int defaultIdx)
        {
            // The index is not checked here; one outside defaultValue makes Clear throw
            // IndexOutOfRangeException.
            this.defaultIdx = defaultIdx;
        }
        
       public void Clear()
        {
            // Goes through the Value setter, so bound controls are notified of the reset.
            this.Value = this.defaultValue[defaultIdx];
        }


       public bool Equals(Property p)
        {
            if (p == null)
                return false;
            // Only Value is compared, so range, scale and defaults play no part; float.Equals
            // treats two NaN values as equal.
            return this.Value.Equals(p.Value);
        }
    }
}
