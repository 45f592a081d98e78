/* Stand-in for kernel32's SetConsoleCtrlHandler under Mono on Linux, which has none (eddc.exe
   registers its Ctrl-C handler with it). Ctrl-C (SIGINT) reaches the handlers as CTRL_C_EVENT and
   SIGTERM as CTRL_CLOSE_EVENT, last registered first, on a thread of their own; when none returns
   TRUE the signal's default action ends the process, as Windows ends it. eddc.exe.config maps
   Kernel32 here. */
#include <pthread.h>
#include <signal.h>
#include <unistd.h>

typedef int (*handler_routine)(unsigned int ctrl_type);

#define MAX_HANDLERS 16
static handler_routine handlers[MAX_HANDLERS];
static int count;
static int fds[2] = { -1, -1 };
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void on_signal(int sig)
{
    unsigned char c = (unsigned char)sig;
    if (write(fds[1], &c, 1) < 0) { }
}

static void *dispatch(void *arg)
{
    unsigned char sig;
    (void)arg;
    while (read(fds[0], &sig, 1) == 1)
    {
        handler_routine copy[MAX_HANDLERS];
        int n, i, handled = 0;
        pthread_mutex_lock(&lock);
        n = count;
        for (i = 0; i < n; i++) copy[i] = handlers[i];
        pthread_mutex_unlock(&lock);
        for (i = n - 1; i >= 0 && !handled; i--)
            handled = copy[i](sig == SIGINT ? 0 : 2);
        if (!handled)
        {
            signal(sig, SIG_DFL);
            raise(sig);
        }
    }
    return 0;
}

int SetConsoleCtrlHandler(handler_routine handler, int add)
{
    int i, ok = 1;
    pthread_mutex_lock(&lock);
    if (fds[0] < 0)
    {
        pthread_t thread;
        if (pipe(fds) == 0 && pthread_create(&thread, 0, dispatch, 0) == 0)
        {
            pthread_detach(thread);
            signal(SIGINT, on_signal);
            signal(SIGTERM, on_signal);
        }
        else ok = 0;
    }
    if (ok && handler && add)
    {
        if (count < MAX_HANDLERS) handlers[count++] = handler;
        else ok = 0;
    }
    else if (ok && handler)
    {
        ok = 0;
        for (i = 0; i < count; i++)
        {
            if (handlers[i] != handler) continue;
            for (; i + 1 < count; i++) handlers[i] = handlers[i + 1];
            count--;
            ok = 1;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
