/*
 * Stand-in for the modem lines of a serial port, for a pseudo terminal used as one.
 *
 * Under Mono on Linux, System.IO.Ports.SerialPort opens its port name as a file path ("COM3" is
 * the file COM3 in the working folder), and Open() then sets DTR and RTS with the ioctls
 * TIOCMGET/TIOCMSET. A pseudo terminal (what socat makes to join the port to the instrument
 * simulator) has no modem lines and refuses them with ENOTTY, so Open() throws
 * "Inappropriate ioctl for device". Preloaded, this library lets those four ioctls succeed on a
 * terminal that refuses them: TIOCMGET reports DTR, RTS, CTS, DSR and CD on; setting does
 * nothing. Every other call goes to the C library unchanged.
 *
 * Build: gcc -shared -fPIC -o libptyserial.so stubs/ptyserial/ptyserial.c -ldl
 * Use:   LD_PRELOAD=/path/to/libptyserial.so mono PW_Communicator.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl) {
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && isatty(fd)) {
        switch (request) {
        case TIOCMGET:
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
            return 0;
        default:
            break;
        }
        errno = ENOTTY;
    }
    return result;
}
