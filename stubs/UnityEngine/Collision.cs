// Stand-in for Unity's Collision: the other collider and the contact, handed to OnCollisionEnter.
namespace UnityEngine
{
    public class Collision
    {
        private readonly ContactPoint contact;
        public Collider collider { get; }

        internal Collision(Collider collider, ContactPoint contact)
        {
            this.collider = collider;
            this.contact = contact;
        }

        public ContactPoint GetContact(int index) => contact;
    }
}
