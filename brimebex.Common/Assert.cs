/*
 * Runtime checks that throw InvalidOperationException, not a test-framework failure, when a
 * condition is false or a value is null.
 */
using System;

namespace brimebex.Common
{
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            if (!condition)
                throw new InvalidOperationException("Assert.IsTrue failed.");
        }

        public static void IsNotNull(object value)
        {
            if (value == null)
                throw new InvalidOperationException("Assert.IsNotNull failed.");
        }
    }
}
