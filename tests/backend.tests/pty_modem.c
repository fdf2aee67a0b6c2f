/* Preloaded into the test host (backend.runsettings): a pty has no modem lines, and Linux 5.13+
   answers TIOCMGET/TIOCMSET on it with ENOTTY, which Debian's Mono 6.8 turns into an IOException
   in SerialPort.Open (mono/mono#21203, fixed in Mono 6.12 by ignoring it). On a tty that gives
   ENOTTY here, the lines read as all off and setting them does nothing. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, req);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int rc = real_ioctl(fd, req, arg);
	if (-1 == rc && ENOTTY == errno && isatty(fd)
		&& (TIOCMGET == req || TIOCMSET == req || TIOCMBIS == req || TIOCMBIC == req))
	{
		if (TIOCMGET == req)
			*(int *)arg = 0;
		return 0;
	}
	return rc;
}
