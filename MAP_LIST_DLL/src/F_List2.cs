/*
 * A plain data holder with six settable string properties. It has no logic, defaults or
 * validation, so every property starts null.
 */
namespace Lorvotro.MAP_LIST_DLL
{
    public class F_List2
    {
        public string Image { get; set; }
        public string Name { get; set; }
        public string Channel { get; set; }
        public string fullpath { get; set; }
        public string foreGround { get; set; }
        public string sortingName { get; set; }
    }
}
