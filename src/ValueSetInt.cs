/*
 * Keeps an integer as two parts whose sum is the value, split by a random multiplier.
 */
using UnityEngine;

public class ValueSetInt
{
    int base_1, base_2;
    int randomkey =0;
    public ValueSetInt()
    {
        // Random.Range with ints excludes its max, so the key is 2 to 9 with a random sign.
        randomkey = UnityEngine.Random.Range(2,10);
        if(UnityEngine.Random.Range(0,2)>0) randomkey*=-1;
    }

    public ValueSetInt(int baseValue)
    {
        randomkey = UnityEngine.Random.Range(2,10);
        if(UnityEngine.Random.Range(0,2)>0) randomkey*=-1;
        Base = baseValue;
    }

    public int Base
    {
        get{
            return base_1 + base_2;
        }
        set{   
            // With key 3, setting Base to 7 stores 21 and −14; under unchecked wrapping arithmetic
            // the sum still returns the value even if the product overflows.
            base_1 = value * randomkey; 
            base_2 = value - base_1;
        }  
    }

    public int  Value{
        get{
            return Base;
        }
    }
}
