/*
 * ptyshim: a preloaded library that lets Mono's SerialPort open a pseudo-terminal.
 *
 * Mono's SerialPort.Open always sets DTR and RTS through the TIOCM ioctls, which a pty
 * refuses with ENOTTY, so Open fails with "Inappropriate ioctl for device". This ioctl
 * calls the real one and, when it fails with ENOTTY for TIOCMGET, TIOCMSET, TIOCMBIS or
 * TIOCMBIC, returns 0 (TIOCMGET stores 0: no modem lines). Every other call is untouched.
 *
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 * Use:   LD_PRELOAD=/path/ptyshim.so mono Program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return ret;
}
