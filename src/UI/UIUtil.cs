/*
 * Geometry helpers: GUIUtil gives the axis-aligned bounds of four points and the union of two
 * rectangles, treating an all-zero rectangle as empty; MathUtil tests whether a point lies in a
 * triangle from the signs of three cross products.
 */
using UnityEngine;

namespace UI
{
    internal static class GUIUtil
    {
        /// <summary>
        /// Вычисляет прямоугольник, который содержит 4 точки
        /// Не проверяет тот факт, что 4 точки образуют четырехугольник.
        /// </summary>
        internal static Rect CalcRect(
                       ref Vector2 p1,
                       ref Vector2 p2,
                       ref Vector2 p3,
                       ref Vector2 p4)
        {
            // Bounds start from p1 and p2, then p3 and p4 widen them; else-if is enough since min
            // never exceeds max. Points (0,0), (4,1), (2,-3), (-1,2) give Rect(-1, -3, 5, 5).
            float xMin, yMin, xMax, yMax;

            if (p1.x < p2.x)
            {
                xMin = p1.x;
                xMax = p2.x;
            }
            else
            {
                xMin = p2.x;
                xMax = p1.x;
            }

            if (p3.x < xMin) xMin = p3.x; 
            else if (p3.x > xMax) xMax = p3.x;

            if (p4.x < xMin) xMin = p4.x; 
            else if (p4.x > xMax) xMax = p4.x;

            if (p1.y < p2.y)
            {
                yMin = p1.y;
                yMax = p2.y;
            }
            else
            {
                yMin = p2.y;
                yMax = p1.y;
            }

            if (p3.y < yMin) yMin = p3.y; 
            else if (p3.y > yMax) yMax = p3.y;

            if (p4.y < yMin) yMin = p4.y; 
            else if (p4.y > yMax) yMax = p4.y;

            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }


        internal static Rect RectSum(Rect r1, Rect r2)
        {
            // A rectangle with all four fields zero counts as empty and the other is returned
            // unchanged, so summing into a zeroed Rect starts from the first real one.
            if (r1.x == 0 && r1.y == 0 && r1.width == 0 && r1.height == 0)
            {
                return r2;
            }
            if (r2.x == 0 && r2.y == 0 && r2.width == 0 && r2.height == 0)
            {
                return r1;
            }

            float minX, maxX, minY, maxY;

            if (r1.xMin < r2.xMin) minX = r1.xMin;
            else minX = r2.xMin;

            if (r1.xMax > r2.xMax) maxX = r1.xMax;
            else maxX = r2.xMax;

            if (r1.yMin < r2.yMin) minY = r1.yMin;
            else minY = r2.yMin;

            if (r1.yMax > r2.yMax) maxY = r1.yMax;
            else maxY = r2.yMax;
            
            return new Rect(minX, minY, maxX-minX, maxY-minY);
        }
    }

    internal static class MathUtil
    {
        /// <summary>
        /// Проверяем, лежит ли точка  внутри треугольника
        /// Предполагается, что точки упорядочены по возростанию, 
        /// т.е. сначала идет точка с самым меньшим индексом и т.д.
        /// </summary>
        internal static bool isPointInsideTriangle(ref Vector2 p1, ref Vector2 p2, ref Vector2 p3, ref Vector2 point)
        {
            // На всякий случай, если в этом бага - то будем знать, что она здесь.
            if (p1 == p2 || p1 == p3 || p2 == p3) return false;


            /*
             * минильная идея алгоритма: разобъем на 3 треугольника, исходя из точки.
             * посчитаем их ориентацию. 
             * Вывод: если ориентации одинаковые (две из векторного произведения: минус или плюс),
             * то, очевидно, она внутри .
             * 
             */
            bool dir1 = (point.x - p1.x) * (p1.y - p2.y) - (point.y - p1.y) * (p1.x - p2.x) >= 0;
            bool dir2 = (point.x - p2.x) * (p2.y - p3.y) - (point.y - p2.y) * (p2.x - p3.x) >= 0;
            bool dir3 = (point.x - p3.x) * (p3.y - p1.y) - (point.y - p3.y) * (p3.x - p1.x) >= 0;

            // Inside when all three signs agree, for either winding; a zero product counts as
            // positive, so edge points test inside only when the interior gives positive products.
            // For triangle (0,0), (1,0), (0,1), point (0.25, 0.25) gives 0.25, 0.5, 0.25, so it is
            // inside, while (1, 1) gives 1 and -1, so it is outside.
            return (dir1 == dir2) && (dir1 == dir3);
        }
    }

}
