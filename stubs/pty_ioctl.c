/*
 * Stand-in for serial port hardware: an LD_PRELOAD library that lets Mono's SerialPort open a
 * pseudo-terminal. SerialPort.Open reads and sets the modem lines (RTS/DTR) with ioctl, which a
 * pty refuses with ENOTTY. This ioctl calls the real one and, only when it fails that way for a
 * modem-line request, answers success (and no lines set for TIOCMGET).
 * Built by virtual-serial.sh; used as LD_PRELOAD=stubs/bin/pty_ioctl.so mono App.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return result;
}
