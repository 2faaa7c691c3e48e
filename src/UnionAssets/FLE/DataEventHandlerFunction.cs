/*
 * Declares two event handler delegate types, one taking a CEvent and one taking nothing.
 */
using UnityEngine;

namespace UnionAssets.FLE
{
    public delegate void DataEventHandlerFunction( CEvent e );
    public delegate void EventHandlerFunction();
}
