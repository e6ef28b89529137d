// Stand-in for the iOS app's two native functions that IOS_Test calls with DllImport("__Internal"):
// _unityMomentId (a moment's id) and _unityProps (an operation's info). Built with gcc into lib__Internal.so
// beside the game's assembly, where .NET on Linux looks for "__Internal"; each call prints "ios <function> <arg>".
#include <stdio.h>

void _unityMomentId(const char *momentId)
{
    printf("ios _unityMomentId %s\n", momentId);
    fflush(stdout);
}

void _unityProps(const char *info)
{
    printf("ios _unityProps %s\n", info);
    fflush(stdout);
}
