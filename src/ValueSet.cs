/*
 * Holds a base, offset, scale and clamp limits, each stored as two float parts whose sum is the
 * real value, split by a per-instance random key. Value computes (Base + Offset) × Scale, and
 * LimitedValue clamps that result to Min..Max.
 */
using UnityEngine;

public class ValueSet
{
    /// <summary>
    /// The field defaults already sum to the starting values: Scale 1, Min −100000000, Max
    /// 100000000, and Base and Offset 0.
    /// </summary>
    float scale_1 = -0.3f, scale_2 = 1.3f;
    float base_1, base_2, offset_1, offset_2;
    float min_1 = -100000000, min_2;
    float max_1  = 100000000, max_2;

    float randomkey = 0;
    public ValueSet()
    {
        randomkey = UnityEngine.Random.Range(-1f, 1f);
    }

    public ValueSet(float baseValue, float offsetValue = 0, float scaleValue = 1)
    {
        randomkey = UnityEngine.Random.Range(-1f, 1f);
        Base = baseValue;
        Offset = offsetValue;
        Scale = scaleValue;
    }

    public float Base
    {
        get{
            return base_1 + base_2;
        }
        set{   
            // With key 0.25, setting Base to 8 stores 2 and 6, and the getter adds them back.
            base_1 = value * randomkey; 
            base_2 = value - base_1;
        }  
    }

    public float Offset
    {
        get{
            return offset_1 + offset_2;
        }
        set{   
            offset_1 = value * randomkey; 
            offset_2 = value - offset_1;
        }  
    }

    public float Scale
    {
        get{
            return scale_1 + scale_2;          
        }
        set{   
            scale_1 = value * randomkey; 
            scale_2 = value - scale_1;
        }  
    }

    public float Min
    {
        get{
            return min_1 + min_2;
        }
        set{   
            min_1 = value * randomkey; 
            min_2 = value - min_1;
        }  
    }

    public float Max
    {
        get{
            return max_1 + max_2;
        }
        set{   
            max_1 = value * randomkey; 
            max_2 = value - max_1;
        }  
    }

   
    public float  Value{
        get{
            return (Base + Offset) * Scale;
        }
    }

    public int  ValueInt{
        get{
            // FloorToInt rounds toward negative infinity, so −2.5 gives −3.
            return Mathf.FloorToInt((Base + Offset) * Scale);
        }        
    }

    public float LimitedValue{
        get{
            return Mathf.Clamp(Value, Min, Max);
        }
    }
}
