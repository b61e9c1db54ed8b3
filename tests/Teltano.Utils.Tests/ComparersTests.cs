/*
 * Checks RemoveDuplicate on lists of points, with and without closing, and the value comparison
 * that ListOfDoubleComparer makes between coordinate lists.
 */
using System.Collections.Generic;
using Xunit;

namespace Teltano.Utils.Tests
{
    public class ComparersTests
    {
        static List<double> P(params double[] v) => new List<double>(v);

        [Fact]
        public void RemoveDuplicate_KeepsFirstOfEachPointInOrder()
        {
            var points = new List<List<double>> { P(0, 0), P(1, 0), P(0, 1), P(1, 0), P(0, 0), P(0, 1, 5) };

            // The later copies of (1,0), (0,0) and (0,1) drop out and the first positions stay.
            // (0,1,5) stays because it is longer than (0,1).
            Assert.Equal(new[] { P(0, 0), P(1, 0), P(0, 1), P(0, 1, 5) }, points.RemoveDuplicate());
        }

        [Fact]
        public void RemoveDuplicate_ClosedAppendsFirstPointUnlessEndsMeet()
        {
            var outline = new List<List<double>> { P(0, 0), P(1, 0), P(1, 1), P(0, 0) };
            // The ends already meet, so closing adds nothing, and the repeated last point is kept.
            Assert.Equal(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 0) }, outline.RemoveDuplicate(true));

            // Only X and Y decide whether the outline is already closed.
            var closed = new List<List<double>> { P(0, 0, 0), P(1, 0, 0), P(0, 0, 2) };
            // The last point (0,0,2) matches the first in X and Y, so three points come back with
            // no fourth appended.
            Assert.Equal(3, closed.RemoveDuplicate(true).Count);

            // Two equal points collapse to one, and closing appends it again, giving two; an empty
            // list stays empty.
            Assert.Equal(new[] { P(2, 2), P(2, 2) }, new List<List<double>> { P(2, 2), P(2, 2) }.RemoveDuplicate(true));
            Assert.Empty(new List<List<double>>().RemoveDuplicate(true));
        }

        [Fact]
        public void ListOfDoubleComparer_ComparesValuesInOrder()
        {
            var comparer = new Comparers.ListOfDoubleComparer();

            Assert.True(comparer.Equals(P(1, 2), P(1, 2)));
            Assert.Equal(comparer.GetHashCode(P(1, 2)), comparer.GetHashCode(P(1, 2)));
            Assert.False(comparer.Equals(P(1, 2), P(2, 1)));
            Assert.False(comparer.Equals(P(1, 2), P(1, 2, 3)));
            // A null list compares as unequal rather than throwing.
            Assert.False(comparer.Equals(P(1, 2), null));
        }
    }
}
