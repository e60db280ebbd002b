/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace GalriTec.GameApplications
{
    public class GameSetting : MonoBehaviour
    {
    }
}
