/*
 * Holds the rectangle cats may occupy, taken from a UI RectTransform, and exposes it through
 * static helpers for random points, clamping and containment tests. Start stores the instance in a
 * static field and computes the rects, so every static member depends on Start having run first.
 * LifeZoneCalculatedEvent tells listeners when the values are ready.
 */
using System;
using UnityEngine;

public class CatsLifeZone : MonoBehaviour
{
    public static event Action LifeZoneCalculatedEvent;
    
    private static CatsLifeZone current;

    private Rect catsLifeZoneRect;
    private Rect catsSafeLifeZoneRect;

    [SerializeField] private RectTransform catsLifeZoneRectTransform;
    
    public void Start()
    {
        current = this;
        CalculateGameArea();
    }

    private void CalculateGameArea()
    {
        Vector3[] rectangleCorners = new Vector3[4];
        catsLifeZoneRectTransform.GetWorldCorners(rectangleCorners);
        
        Vector3 zoneDownLeft = Camera.main.ScreenToWorldPoint(rectangleCorners[0]);
        Vector3 zoneUpperRight = Camera.main.ScreenToWorldPoint(rectangleCorners[2]);
        
        catsLifeZoneRect = new Rect(zoneDownLeft, zoneUpperRight - zoneDownLeft);

        // The safe zone scales both corners toward the world origin, not the rect's center:
        // corners (-5, -10) and (5, 10) become (-2, -4) and (2, 4).
        catsSafeLifeZoneRect = new Rect(current.catsLifeZoneRect);
        catsSafeLifeZoneRect.min*=0.4f;
        catsSafeLifeZoneRect.max*=0.4f;
        
        LifeZoneCalculatedEvent?.Invoke();
    }
    
    public static float GetRandomX => UnityEngine.Random.Range(current.catsLifeZoneRect.xMin, current.catsLifeZoneRect.xMax);
    public static float GetRandomY => UnityEngine.Random.Range(current.catsLifeZoneRect.yMin, current.catsLifeZoneRect.yMax);
    public static Vector2 GetRandomVector2 => new Vector2(GetRandomX, GetRandomY);
    
    public static float GetCorrectX(float value) => Mathf.Clamp(value, current.catsLifeZoneRect.xMin, current.catsLifeZoneRect.xMax);
    public static float GetCorrectY(float value) => Mathf.Clamp(value, current.catsLifeZoneRect.yMin, current.catsLifeZoneRect.yMax);
    public static Vector2 GetCorrectVector2(Vector2 vector) => new Vector2(GetCorrectX(vector.x), GetCorrectY(vector.y));
    
    /// <summary>
    /// Uses strict comparisons, so points on the border count as outside, while GetCorrectVector2
    /// clamps onto the border.
    /// </summary>
    public static bool IsPointInZone(Vector2 point) => point.x < current.catsLifeZoneRect.xMax & point.x > current.catsLifeZoneRect.xMin 
                                                                                              & point.y > current.catsLifeZoneRect.yMin 
                                                                                              & point.y < current.catsLifeZoneRect.yMax;

    public static Vector2 GetCenterOfZone => current.catsLifeZoneRect.center;
    
    /// <summary>
    /// Only the X range of the safe zone is tested; Y is ignored.
    /// </summary>
    public static bool IsPointInSafeZone(Vector2 point) => point.x < current.catsSafeLifeZoneRect.xMax & point.x > current.catsSafeLifeZoneRect.xMin;
    
    public static float GetMinYPositionOfSafeLifeZone => current.catsSafeLifeZoneRect.yMin;
    public static float GetMaxYPositionOfSafeLifeZone => current.catsSafeLifeZoneRect.yMax;
    
    /// <summary>
    /// The Vector2 corners widen to Vector3 with z set to 0.
    /// </summary>
    public static Vector3 GetMinPointOfCatsLifeZone => current.catsLifeZoneRect.min;
    public static Vector3 GetMaxPointOfCatsLifeZone => current.catsLifeZoneRect.max;
}
