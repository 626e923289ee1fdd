using System;
using System.Globalization;

[Serializable]
public class MyVector3 {
    public float x;
    public float y;
    public float z;

    public MyVector3() { }

    public MyVector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static implicit operator MyVector3(UnityEngine.Vector3 v3) {
        return new MyVector3(v3.x, v3.y, v3.z);
    }

    public static implicit operator UnityEngine.Vector3(MyVector3 vec3) {
        return new UnityEngine.Vector3(vec3.x, vec3.y, vec3.z);
    }

    public override string ToString() {
        // Keeps at most three decimals, so the text loses precision; the decimal mark is always a
        // point, whatever the current culture.
        return string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", x, y, z);
    }

    /// <summary>
    /// Checks format only; it is parsed with the invariant culture, as ToString writes it.
    /// </summary>
    public static bool TryParse(string buffer) {
        string[] items = buffer.Split(new char[] { ',' });
        if (items.Length != 3)
            return false;
        else {
            bool result = true;
            for (int i = 0; i < 3; i++) {
                float val;
                result &= float.TryParse(items[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val);
            }
            return result;
        }
    }

    /// <summary>
    /// Throws on malformed input; check it with TryParse first.
    /// </summary>
    public static MyVector3 Parse(string buffer) {
        string[] items = buffer.Split(new char[] { ',' });
        return new MyVector3(float.Parse(items[0], CultureInfo.InvariantCulture), float.Parse(items[1], CultureInfo.InvariantCulture), float.Parse(items[2], CultureInfo.InvariantCulture));
    }
}
