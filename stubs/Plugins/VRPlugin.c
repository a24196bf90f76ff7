/* Stand-in for the headset's native VR plug-in (not the plug-in itself): keeps the heading that a
 * recenter sets. Built into libVRPlugin.so by the build. */
static double heading_degree;

void setHeadingdegree(double degree)
{
    heading_degree = degree;
}
