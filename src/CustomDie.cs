/*
 * A die described only by its list of face values.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomDie : MonoBehaviour
{
    public List<int> dieFaces;

}
