namespace Blaze.FX.Generic
{
    // Generic effect helpers live here; the namespace is imported by the FX effects.
}
