/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using Selnotor.Harvest.Extensions;
using UnityEngine;

namespace Selnotor.Harvest.General
{
    public class PlayerMono : MonoBehaviour
    {
    }
}
