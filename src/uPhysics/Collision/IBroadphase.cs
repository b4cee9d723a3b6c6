namespace uPhysics.Collision
{
    public interface IBroadphase
    {
        void AddEntity(IBroadphaseEntity entity);
        void RemoveEntity(IBroadphaseEntity entity);
        /// <summary>
        /// Hands every pair whose bounding spheres overlap to contacts.ValidatePair.
        /// </summary>
        void Execute(ContactHandler contacts);
    }

    public interface IBroadphaseEntity
    {
        uPBounds bounds { get; }
        bool hasMoved { get; }
    }
}
