/*
 * Stand-in for the Windows API kernel32.dll, for running parsemania under Mono on Linux.
 * It holds only the two timing calls that Parser uses, built on clock_gettime(CLOCK_MONOTONIC):
 * the counter is in nanoseconds and the frequency is ticks per second.
 * src/App.config maps kernel32.dll to the built libkernel32.so with a Mono dllmap.
 */
#include <stdint.h>
#include <time.h>

short QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
        return 0;
    *count = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
    return 1;
}

short QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000;
    return 1;
}
