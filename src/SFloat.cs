/*
 * Uses the same stored-part-plus-random-offset scheme as SDouble, but for a float and through a
 * public Value property.
 */
using UnityEngine;

public class SFloat {

    public SFloat(float value = 0f) {
        this.Value = value;
    }

    float _Value;
    int offset;

    public float Value {
        get { return _Value + offset; }
        set {
            // Random.Range with int arguments excludes the upper bound, so the offset runs from
            // -123456 to 123455.
            offset = Random.Range(-123456, 123456);
            _Value = value - offset;
        }
    }

    public override string ToString() {
        return string.Format("{0}", Value);
    }
}
