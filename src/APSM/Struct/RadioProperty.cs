/*
 * Holds one integer parameter with its default and range and maps it linearly to a display value,
 * UIValue = (Value - offset) / zoom. Setting Value notifies both Value and UIValue, and the UI
 * range properties apply the same mapping to the bounds.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

namespace Norremex.APSM.Struct
{
    public class RadioProperty : INotifyPropertyChanged
    {
        int value;
        /// <summary>
        /// Default, range and scaling are fixed at construction; only value changes afterwards.
        /// </summary>
        public readonly int defaultValue, minValue, maxValue;
        public readonly double zoom, offset;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public RadioProperty(int minValue, int maxValue, int defaultValue, double zoom, double offset)
        {
            this.value = defaultValue;
            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.zoom = zoom;
            this.offset = offset;
        }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    PropertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public double UIValue
        {
            get
            {
                // Raw 0 maps to 0 whatever the offset; with offset 10 and zoom 2, Value 0 gives 0
                // while Value 14 gives (14 - 10) / 2 = 2.
                if (this.value == 0f) return 0;
                return (this.value - this.offset)/this.zoom;
            }
        }

        public double UIMaxValue
        {
            get
            {
                // A negative zoom reverses order, so the raw minimum gives the largest display
                // value: min 0, max 100, offset 0, zoom -2 gives UIMaxValue 0 and UIMinValue -50.
                if (this.zoom < 0)
                {
                    return (this.minValue - this.offset) / this.zoom;
                }
                else
                {
                    return (this.maxValue - this.offset) / this.zoom;
                }
            }
        }

        public double UIMinValue
        {
            get
            {
                if (this.zoom < 0)
                {
                    return (this.maxValue - this.offset) / this.zoom;
                }
                else
                {
                    return (this.minValue - this.offset) / this.zoom;
                }
            }
        }

        public void Clear()
        {
            // Goes through the Value setter so bindings see the reset.
            this.Value = this.defaultValue;
        }

        /// <summary>
        /// Compares raw values only; null gives false.
        /// </summary>
        public bool Equals(Property p)
        {
            if (p == null) return false;
            return this.Value == p.Value;
        }
    }
}
