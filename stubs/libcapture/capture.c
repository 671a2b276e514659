/*
 * Stand-in for libcapture, the native V4L capture library that V4LTrackingEngine calls.
 * The "device" is the pen file named at open_device (EYERIS_CAMERA): every read_frame gives a
 * 640x480 YUY2 frame (brightness in every second byte) that is dark but for a bright spot at each
 * "x y" line of that file, paced like a camera (~30 fps). While the file is missing (the camera
 * is unplugged) read_frame gives no frame.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define WIDTH 640
#define HEIGHT 480
#define RADIUS 3
#define DARK 16
#define BRIGHT 255
#define FRAME_NS 33000000L

struct capture {
    char path[4096];
    unsigned char *frame;
    struct timespec last;
};

static void pace(struct capture *c)
{
    struct timespec now;
    long elapsed;
    clock_gettime(CLOCK_MONOTONIC, &now);
    elapsed = (now.tv_sec - c->last.tv_sec) * 1000000000L + (now.tv_nsec - c->last.tv_nsec);
    if (elapsed >= 0 && elapsed < FRAME_NS) {
        struct timespec wait = { 0, FRAME_NS - elapsed };
        nanosleep(&wait, NULL);
    }
    clock_gettime(CLOCK_MONOTONIC, &c->last);
}

static void draw_spot(unsigned char *frame, int x, int y)
{
    int dx, dy;
    for (dy = -RADIUS; dy <= RADIUS; dy++) {
        for (dx = -RADIUS; dx <= RADIUS; dx++) {
            int px = x + dx, py = y + dy;
            if (dx * dx + dy * dy > RADIUS * RADIUS || px < 0 || py < 0 || px >= WIDTH || py >= HEIGHT)
                continue;
            frame[(py * WIDTH + px) * 2] = BRIGHT;
        }
    }
}

void *open_device(const char *name)
{
    struct capture *c = calloc(1, sizeof(struct capture));
    if (c != NULL && name != NULL)
        strncpy(c->path, name, sizeof(c->path) - 1);
    return c;
}

void init_device(void *conf)
{
    struct capture *c = conf;
    if (c != NULL && c->frame == NULL)
        c->frame = malloc(WIDTH * HEIGHT * 2);
}

void start_capturing(void *conf)
{
    struct capture *c = conf;
    if (c != NULL)
        clock_gettime(CLOCK_MONOTONIC, &c->last);
}

void *read_frame(void *conf)
{
    struct capture *c = conf;
    FILE *f;
    int i, x, y;
    if (c == NULL || c->frame == NULL)
        return NULL;
    pace(c);
    f = fopen(c->path, "r");
    if (f == NULL)
        return NULL;
    for (i = 0; i < WIDTH * HEIGHT * 2; i += 2) {
        c->frame[i] = DARK;
        c->frame[i + 1] = 128;
    }
    while (fscanf(f, "%d %d", &x, &y) == 2)
        draw_spot(c->frame, x, y);
    fclose(f);
    return c->frame;
}

void stop_capturing(void *conf)
{
}

void uninit_device(void *conf)
{
    struct capture *c = conf;
    if (c != NULL) {
        free(c->frame);
        c->frame = NULL;
    }
}

void *close_device(void *conf)
{
    free(conf);
    return NULL;
}
