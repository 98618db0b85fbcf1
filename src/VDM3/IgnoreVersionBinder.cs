using System;
using System.Runtime.Serialization;

namespace VDM3
{
    /// <summary>
    /// アセンブリのバージョンが異なっていても読み込めるようにバインド
    /// </summary>
    public class IgnoreVersionBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            int begin, end;

            // Strips the assembly qualification inside generic brackets, turning "List`1[[Foo,
            // Asm, Version=...]]" into "List`1[[Foo]]".
            for (begin = typeName.IndexOf('['); begin >= 0; begin = typeName.IndexOf('[', begin))
            {
                begin = typeName.IndexOf(',', begin);

                end = typeName.IndexOf(']', begin);

                typeName = typeName.Remove(begin, end - begin);
            }

            // Only this program's own types are read. Any other type, or one that cannot be found,
            // throws instead of falling back to the formatter's own binding.
            Type type = Type.GetType(typeName, false);
            if (type == null || type.Assembly != typeof(IgnoreVersionBinder).Assembly)
            {
                throw new SerializationException(typeName);
            }

            return type;
        }
    }
}
