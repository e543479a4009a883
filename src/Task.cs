// Declared for the build; the Tasks issue fills it.
using System;

namespace GARLELIX
{
    [Serializable]
    public class Task
    {
    }
}
