/*
 * Declares a component with no fields or behaviour.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class AttackPointManager : MonoBehaviour
    {

    }
}
