using System.Collections.Generic;
using ScriptRuntime;



namespace TeldeRia.Common.Spatial
{
    /// <summary>
    /// Define spatial object's basic elements required by collide detecting
    /// </summary>
    public interface ISpaceObject
    {
        /// <summary>
        /// Get unique ID of this spatial object.
        /// </summary>
        /// <returns>ID</returns>
        uint GetID();

        /// <summary>
        /// Get object type of this spatial object.
        /// </summary>
        /// <returns>Obj Type</returns>
        SpatialObjType GetObjType();

        /// <summary>
        /// Get position of the object
        /// </summary>
        /// <returns></returns>
        Vector3 GetPosition();

        /// <summary>
        /// Get radius of the object
        /// </summary>
        /// <returns></returns>
        float GetRadius();

        /// <summary>
        /// Get velocity
        /// </summary>
        /// <returns></returns>
        Vector3 GetVelocity();

        /// <summary>
        /// Whether the object is avoidable
        /// </summary>
        /// <returns></returns>
        bool IsAvoidable();

        /// <summary>
        /// Get the shape of the obj
        /// </summary>
        /// <returns></returns>
        Shape GetCollideShape();

        /// <summary>
        /// Get other collide objects which contact with this spatial object
        /// </summary>
        /// <returns></returns>
        List<ISpaceObject> GetCollideObjects();

        /// <summary>
        /// Call when two spatial objects collide
        /// </summary>
        /// <param name="obj">Collide object</param>
        void OnCollideObject(ISpaceObject obj);

        /// <summary>
        /// Call when two spatial objects depart
        /// </summary>
        /// <param name="obj">Depart object</param>
        void OnDepartObject(ISpaceObject obj);

        /// <summary>
        /// Typed as object, so callers cast it to the concrete type they expect. GetID, the
        /// position, radius, velocity and shape describe the object in the collision routines.
        /// RealObject is the way back from a spatial entry to the game object behind it, for
        /// example inside OnCollideObject or OnDepartObject.
        /// </summary>
        object RealObject { get; }
    }
}
