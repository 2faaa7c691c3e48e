/*
 * Callback type that receives a MESSAGEBOX_RESULT value, such as OK, YES or NO.
 */
using UnityEngine;

public delegate void MessageBox_CallBack( MESSAGEBOX_RESULT result );
