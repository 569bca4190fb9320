using UnityEngine;

public class GaugeScale : MonoBehaviour
{
    #region Atributos

    public int minValueRange;
    public int maxValueRange;

    public float pos;
    public float posInc;

    private float _lastValue;
    #endregion

    #region Métodos

    void Awake()
    {
        pos = 0;
        _lastValue = 0;
    }

    void Update()
    {

        // The bar's scale is refreshed whenever pos has changed since the last frame, up to and
        // including full (pos 60) and never past it.
        if (pos != _lastValue)
        {
            transform.localScale = new Vector3(Mathf.Min(pos, 60)/60, 1, 1);
            _lastValue = pos;
        }
    }

    public void SetValue(float value)
    {
        // Maps the range onto 0 to 60. With a range of 0 to 29, a value of 14.5 gives pos 30,
        // which is half the width.
        pos = (value - minValueRange) * (60.0f / (maxValueRange - minValueRange));
    }

    public float GetValue()
    {
        return pos / (60.0f / (maxValueRange - minValueRange)) + minValueRange;
    }
    #endregion
}
