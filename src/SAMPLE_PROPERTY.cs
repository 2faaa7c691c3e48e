/*
 * Scene component naming a test stage. PLAYER's sample setup finds an object named _Sample and
 * uses this field's enum name as the selected stage.
 */
using UnityEngine;

public class SAMPLE_PROPERTY : MonoBehaviour
{
    public enum STAGE_KEY
    {
        /// <summary>
        /// Names must match stage keys, because ToString turns them into the stage string.
        /// </summary>
        Stage_Vessel_1=0,Stage_Vessel_2, Stage_Vessel_3, Stage_Vessel_4, Stage_Vessel_5, Stage_Vessel_6, Stage_Vessel_7, Stage_Vessel_8, Stage_Vessel_9, Stage_Vessel_10,
        Stage_Bowel_1,Stage_Bowel_2,Stage_Bowel_3,Stage_Bowel_4,Stage_Bowel_5,Stage_Bowel_6,Stage_Bowel_7,Stage_Bowel_8,Stage_Bowel_9,Stage_Bowel_10,
        Stage_Brain_1,Stage_Brain_2,Stage_Brain_3,Stage_Brain_4,Stage_Brain_5,Stage_Brain_6,Stage_Brain_7,Stage_Brain_8,Stage_Brain_9,Stage_Brain_10
    }

    public STAGE_KEY stage_name = STAGE_KEY.Stage_Brain_1;
}
