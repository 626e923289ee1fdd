/*
 * Holds a double as a stored part plus a random integer offset drawn anew on each set; implicit
 * conversions from and to double write and read it.
 */
using UnityEngine;

public class SDouble {

    public SDouble() { }

    private double value;
    private int offset;

    private double Value {
        // For example, setting 10 with an offset of 7 stores 3, and reading adds the 7 back to
        // return 10.
        get { return value + offset; }
        set {
            offset = Random.Range(-123456, 123456);
            this.value = value - offset;
        }
    }

    public static implicit operator SDouble(double invalue) {
        SDouble result = new SDouble();

        result.Value = invalue;

        return result;
    }

    public static implicit operator double(SDouble invalue) {
        return invalue.Value;
    }

    public override string ToString() {
        return string.Format("{0}", Value);
    }
}
