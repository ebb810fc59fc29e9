// Stand-in for Unity's API: UnityEngine.Ray2D, an origin and a unit direction in 2D.
namespace UnityEngine
{
    public struct Ray2D
    {
        private Vector2 rayDirection;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            rayDirection = direction.normalized;
        }

        public Vector2 origin { get; set; }

        public Vector2 direction
        {
            get { return rayDirection; }
            set { rayDirection = value.normalized; }
        }
    }
}
