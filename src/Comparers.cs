/*
 * Gives List<double> value equality and uses it to drop duplicate coordinate lists, optionally
 * closing the result. ListOfDoubleComparer checks count and elements in order and hashes the same
 * elements in order, so equal lists hash alike; RemoveDuplicate hands it to Distinct, which keeps
 * first occurrences in input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltano.Utils
{

    public static class Comparers
    {
        public class ListOfDoubleComparer : IEqualityComparer<List<double>>
        {
            public bool Equals(List<double> x, List<double> y)
            {
                if (x == y)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                if (x.Count != y.Count)
                {
                    return false;
                }

                for (int i = 0; i < x.Count; i++)
                {
                    // Uses double !=, so a list containing NaN never equals a separate copy of
                    // itself and Distinct keeps both.
                    if (x[i] != y[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            public int GetHashCode(List<double> obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                int hash = 17;
                foreach (double item in obj)
                {
                    hash = hash * 23 + item.GetHashCode();
                }

                return hash;
            }
        }

        /// <summary>
        /// Remove itens duplicados em um OBJ
        /// </summary>
        /// <param name="LDOUBLE">Lista de ponto 3D sem adição do produto da eliminação das partes comuns</param>
        /// <returns>Lista de ponto 3D sem adição do produto da eliminação das partes comuns</returns>
        public static List<List<double>> RemoveDuplicate(this List<List<double>> LDOUBLE, bool closedObj = false)
        {
            if (!closedObj)
            {
                return LDOUBLE.Distinct(new ListOfDoubleComparer()).ToList();
            }

            List<List<double>> different = LDOUBLE.Distinct(new ListOfDoubleComparer()).ToList();
            if (different.Count == 0)
                return different;
            // Appends the first element unless first and last share their first two values:
            // [[0,0],[1,0],[0,0]] dedups to [[0,0],[1,0]] then becomes [[0,0],[1,0],[0,0]]; a
            // single element p becomes [p,p]. Elements with fewer than two values throw here.
            if (different.Count == 1
                || different.FirstOrDefault()[0] != different.LastOrDefault()[0]
                || different.FirstOrDefault()[1] != different.LastOrDefault()[1])

            {
                different.Add(different.First());
                return different;
            }
            return different;
        }
    }
}
