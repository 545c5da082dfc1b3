using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public static class DataHelper {
    private static NumberFormatInfo MONEY_NFI = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
    
    //-------------------------------
    static DataHelper() {
        MONEY_NFI.NumberGroupSeparator = " ";

        INTERVAL_TO_TRAILDISTANCE_A  = 0.20979021f;                                                             // coefficient "a" of the math function interval->traildistance
        INTERVAL_TO_TRAILDISTANCE_B  = 0.2f - (INTERVAL_TO_TRAILDISTANCE_A * 0.38f);                            // coefficient "b" of the math function interval->traildistance

        INTERVAL_TO_TRAILTIME_A      = 0.05594405f;                                                             // coefficient "a" of the math function interval->trailtime
        INTERVAL_TO_TRAILTIME_B      = 0.04f - (INTERVAL_TO_TRAILTIME_A * 0.38f);                               // coefficient "b" of the math function interval->trailtime
    }

    
    //-------------------------------
    private static float INTERVAL_TO_TRAILDISTANCE_A;
    private static float INTERVAL_TO_TRAILDISTANCE_B;
    private static float INTERVAL_TO_TRAILTIME_A;
    private static float INTERVAL_TO_TRAILTIME_B;
    public static float EmitterIntervalToPathTrailPositionDistance(float interval) {
        return INTERVAL_TO_TRAILDISTANCE_A * interval + INTERVAL_TO_TRAILDISTANCE_B;
    }
    public static float EmitterIntervalToPathTrailPositionTime(float interval) {
        return INTERVAL_TO_TRAILTIME_A * interval + INTERVAL_TO_TRAILTIME_B;
    }
    public static float SetPrecisionToMultipleOf0Dot02(this float f) {
        return (int)Math.Round(f / 0.02f) * 0.02f;
    }
    
    //-------------------------------
    public static float WalkerRateToPerSecGaugeValue(float walkerRate) {
        float minInput = 0.5f;
        float midInput = 6f;
        float gaugeTemp = 0f;
        if (walkerRate < 3f) {
            // Log function transitionning from 0 to 6
            gaugeTemp = (Mathf.Log(walkerRate * 2f) - Mathf.Log(minInput)) / (Mathf.Log(midInput) - Mathf.Log(minInput)) * midInput;
        } else if (walkerRate < 6f) {
            gaugeTemp = 3f + walkerRate;
        } else {
            gaugeTemp = 9f + (walkerRate - 6f) / 3f;
        }
        return gaugeTemp / 10f;
    }
    //-------------------------------
    public static float RevenueRateToPerSecGaugeValue(float revenueRate) {
        float gaugeTemp = 0f;
        if (revenueRate < 300f) {
            gaugeTemp = revenueRate * 2f;
        } else if (revenueRate < 600f) {
            gaugeTemp = 300f + revenueRate;
        } else {
            gaugeTemp = 900f + (revenueRate - 600f) / 3f;
        }
        return gaugeTemp / 1000f;
    }

    /// <summary>
    /// Get the minimum distance between a point and a line segment (v, w)
    /// </summary>
    //-------------------------------
    public static float DistanceFromLineSegmentToPoint(Vector2 v, Vector2 w, Vector2 point, out Vector2 closestPoint) {
        // Return minimum distance between line segment vw and point p
        float lengthSquared = (w - v).SqrMagnitude();  // i.e. |w-v|^2 -  avoid a sqrt
        if (lengthSquared == 0.0)
        {
            closestPoint = v;
            return Vector2.Distance(v, point);   // v == w case
        }
        // Consider the line extending the segment, parameterized as v + t (w - v).
        // We find projection of point p onto the line. 
        // It falls where t = [(p-v) . (w-v)] / |w-v|^2
        // We clamp t from [0,1] to handle points outside the segment vw.
        float t = Vector2.Dot(point - v, w - v) / lengthSquared;
        if (t < 0f)
        {
            closestPoint = v;
            return Vector2.Distance(v, point);      // Beyond the 'v' end of the segment
        } else if (t > 1f)
        {
            closestPoint = w;
            return Vector2.Distance(w, point);  // Beyond the 'w' end of the segment
        }
        var projection = v + t * (w - v);  // Projection falls on the segment
        closestPoint = projection;
        return Vector2.Distance(projection, point);
    }
    
    //-------------------------------
    public static float DistanceFromSegmentToProjectedPoint(Vector2 v, Vector2 w, Vector2 point, bool projectVertically, out Vector2 closestPoint, bool segmentMustContainProjection = true) {
        if ((w - v).SqrMagnitude() == 0) { // v == w case
            closestPoint = v;
            return Vector2.Distance(v, point);
        }
        float t = projectVertically ? (point.x - v.x) / (w.x - v.x) : (point.y - v.y) / (w.y - v.y);
        if (t < 0f) {
            closestPoint = v;
            return segmentMustContainProjection ? -1f : Vector2.Distance(v, point);       // Beyond the 'v' end of the segment
        } else if (t > 1f) {
            closestPoint = w;
            return segmentMustContainProjection ? -1f : Vector2.Distance(w, point);        // Beyond the 'w' end of the segment
        }
        var projection = v + t * (w - v);  // Projection falls on the segment
        closestPoint = projection;
        return Vector2.Distance(projection, point);
    }

    public static List<Vector2> IntersectionSegmentToCircle(Vector2 v, Vector2 w, Vector2 center, float radius) {
        List<Vector2> result = new List<Vector2>();
        float vectorX = w.x - v.x;
        float vectorY = w.y - v.y;
        float vcenterX = v.x - center.x;
        float vcenterY = v.y - center.y;

        float a = vectorX * vectorX + vectorY * vectorY;
        float b = 2f * (vectorX * vcenterX + vectorY * vcenterY);
        float c = vcenterX * vcenterX + vcenterY * vcenterY - radius * radius;

        // Check if quadratic equation has one or two solutions (tangent to the circle, secant, or none of those => no intersection)
        float discriminant = b * b - 4 * a * c;
        if (discriminant == 0f) {
            // Tangent
            float lambda = -b / (2 * a);
            if (lambda >= 0f && lambda <= 1f)
                result.Add(new Vector2(v.x + lambda * vectorX, v.y + lambda * vectorY));
        }
        if (discriminant > 0f) {
            // Secant or no intersection
            float lambda1 = (float)((-b - System.Math.Sqrt(discriminant)) / (2 * a));
            float lambda2 = (float)((-b + System.Math.Sqrt(discriminant)) / (2 * a));
            if (lambda1 > 0f && lambda1 < 1f)
                result.Add(new Vector2(v.x + lambda1 * vectorX, v.y + lambda1 * vectorY));
            if (lambda2 > 0f && lambda2 < 1f)
                result.Add(new Vector2(v.x + lambda2 * vectorX, v.y + lambda2 * vectorY));
        }
        return result;
    }

    //-------------------------------
    /// <param name="percent">Ex: 0.428</param>
    public static string FormatPercent(float percent, bool addPercentSign = true, string format = "0.0") {
        string str = (percent * 100f).ToString(format);
        if (addPercentSign) {
            str += " %";
        }
        return str;
    }

    //-------------------------------
    public static string FormatMoney(long moneyValue) {
        return moneyValue.ToString("#,0", MONEY_NFI);
    }

    //-------------------------------
    public static float Map(float value, float leftMin, float leftMax, float rightMin, float rightMax) {
        return rightMin + (value - leftMin) * (rightMax - rightMin) / (leftMax - leftMin);
    }

    //-------------------------------
    public static float GetSizeOfText(Text textField) {
        float totalTextLength = 0f;
        CharacterInfo characterInfo;
        string text = textField.text;
        for (int i = 0; i < text.Length; i++) {
            char c = text[i];
            textField.font.GetCharacterInfo(c, out characterInfo, textField.fontSize);
            totalTextLength += characterInfo.advance;
        }
        return totalTextLength;
    }

    //-------------------------------
    public static string GetDeviceId() {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static int RandomSign {
         get { return Random.Range(0, 2) * 2 - 1; }
    }
}
