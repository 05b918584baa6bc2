// Map codes that WorldSystem treats apart: the 51 ring has no teleports, the eagle throne has seal collisions.
public enum NDemoMap
{
    Map_51ring = 51,
    Map_CangYingWangZuo
}
