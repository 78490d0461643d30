/*
 * Declares an empty ConstUI class in the Common namespace.
 */
using UnityEngine;

namespace Common
{
    public class ConstUI
    {
    }
}
