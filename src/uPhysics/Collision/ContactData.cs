/*
 * Holds one contact as two points, contactA and contactB, plus a normal. The parameterless
 * constructor leaves all three at Vector3.zero.
 */
using UnityEngine;

namespace uPhysics.Collision
{
    public sealed class ContactData
    {
        public Vector3 contactA;
        public Vector3 contactB;
        public Vector3 normal;

        public ContactData(Vector3 contactA, Vector3 contactB, Vector3 normal)
        {
            this.contactA = contactA;
            this.contactB = contactB;
            this.normal = normal;
        }

        public ContactData()
        {
        }
    }
}
