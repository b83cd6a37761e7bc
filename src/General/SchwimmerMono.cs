/*
 * Component holding two PlayMakerFSM references, both null until assigned.
 */
using UnityEngine;

namespace Selnotor.Harvest.General
{
    public class SchwimmerMono : MonoBehaviour
    {
        public PlayMakerFSM WackelnNormal = null;
        public PlayMakerFSM WackelnHeftig = null;
    }
}
