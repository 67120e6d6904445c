/*
 * Tags a held item with the tool kind that FixEquipment checks.
 */
using UnityEngine;

public class Tool : MonoBehaviour
{
   [SerializeField]
   public enum Type
   {
       Hammer,
       Plank,
       Tape
   }

   public Type type;
}
