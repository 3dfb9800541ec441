/*
 * STAND-IN for the modem-control lines of a serial cable, where a pseudo-terminal pair (socat)
 * stands in for the cable on this host. A pseudo-terminal has no modem lines: the kernel answers
 * the modem-line requests that Mono 6.8's serial port makes (TIOCMGET, TIOCMSET) on it with an
 * error, and the serial port then fails to open. This library answers those two requests on a
 * pseudo-terminal as a connected cable would: DTR and RTS are kept as the program sets them, and
 * the other end is present (CTS, DSR and CD on). Every other call goes to the C library unchanged.
 * Use: LD_PRELOAD=<path>/libptymodem.so mono Program.exe (a run whose serial ports are ptys).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

#define DESCRIPTORS 1024

static int lines[DESCRIPTORS];

static int is_pty(int fd)
{
    struct stat st;
    return fd >= 0 && fd < DESCRIPTORS && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (next == NULL) {
        next = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    int *value = argument;
    if ((request == TIOCMGET || request == TIOCMSET) && is_pty(fd)) {
        if (request == TIOCMGET) {
            *value = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
        } else {
            lines[fd] = *value & (TIOCM_DTR | TIOCM_RTS);
        }
        return 0;
    }
    return next(fd, request, argument);
}
