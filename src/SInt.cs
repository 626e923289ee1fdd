/*
 * Stores an int as the value minus a random offset and adds the offset back on read. Apart from
 * ToString, the implicit conversions are the only way in or out.
 */
using UnityEngine;

public class SInt {

    public SInt() { }

    private int _Value;
    private int offset;
    private int Value {
        get { return _Value + offset; }
        set {
            offset = Random.Range(-123456, 123456);
            // Int arithmetic here wraps on overflow and the read adds the same offset back, so
            // values near the int limits still round-trip.
            _Value = value - offset;
        }
    }

    public override string ToString() {
        return string.Format("{0}", Value);
    }

    public static implicit operator SInt(int value) {
        SInt sInt = new SInt();

        sInt.Value = value;

        return sInt;
    }

    public static implicit operator int(SInt value) {
        return value.Value;
    }
}
