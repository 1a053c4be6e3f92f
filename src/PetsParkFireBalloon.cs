/*
 * Flies a balloon across a box area over and over, each trip starting on one random edge and
 * ending on a different one. StartMove puts the balloon at the start point, waits a random 2 to 8
 * seconds, moves it linearly at constant speed, and calls itself again when the move completes.
 * OnDestroy kills the transform's tweens, which stops the loop.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkFireBalloon : MonoBehaviour
    {
        [SerializeField] private BoxCollider2D moveArea;
        [SerializeField] private float speed;
        private enum Edge { Top, Left, Bottom, Right }

        void Start() {
            StartMove();
        }

        void OnDestroy()
        {
            this.transform.DOKill();
        }

        void StartMove()
        {
            Vector3 startPosition;
            Vector3 endPosition;

            GetPath(out startPosition, out endPosition);
            var distance = Vector3.Distance(startPosition, endPosition);

            // The duration comes from the distance, so the speed is the same on short and long
            // paths; 12 units at speed 3 takes 4 s.
            var time = distance / speed;
            // The balloon jumps to the start point at once and waits there through the random
            // delay.
            transform.position = startPosition;
            transform.DOMove(endPosition, time).SetEase(Ease.Linear).SetDelay(Random.Range(2f, 8f)).OnComplete(this.StartMove);
        }

        void GetPath(out Vector3 startPosition, out Vector3 endPosition)
        {
            var edge1 = GetRandomEdge();
            var edge2 = GetRandomEdge(edge1);

            startPosition = GetRandomPointAtEdge(edge1);
            endPosition = GetRandomPointAtEdge(edge2);
        }

        Edge GetRandomEdge()
        {
            var edges = new System.Collections.Generic.List<Edge>(System.Enum.GetValues(typeof(Edge)) as Edge[]);
            return edges[Random.Range(0, edges.Count)];
        }

        Edge GetRandomEdge(Edge ignoreEdge)
        {
            var edges = new System.Collections.Generic.List<Edge>(System.Enum.GetValues(typeof(Edge)) as Edge[]);
            if (edges.Contains(ignoreEdge))
                edges.Remove(ignoreEdge);

            return edges[Random.Range(0, edges.Count)];
        }

        Vector3 GetRandomPointAtEdge(Edge edge)
        {
            // Starts from the top-right corner offset; each branch mirrors or scales one axis.
            var half = (Vector3)(moveArea.size / 2);

            if (edge == Edge.Top){
                // The coordinate along the edge is scaled by a value in -0.8..0.8, which keeps
                // points away from the corners. Example: size 10 by 6 gives a half of 5,3, so Left
                // yields x -5 and y within ±2.4.
                half.x *= Random.Range(-1f, 1f) * 0.8f;
            }else if (edge == Edge.Left){
                half.x *= -1;
                half.y *= Random.Range(-1f, 1f) * 0.8f;
            } else if (edge == Edge.Bottom) {
                half.x *= Random.Range(-1f, 1f) * 0.8f;
                half.y *= -1;
            } else if (edge == Edge.Right) {
                half.y *= Random.Range(-1f, 1f) * 0.8f;
            } 

            // The offsets are added to the collider object's position.
            return moveArea.transform.position + half;
        }
    }
}
